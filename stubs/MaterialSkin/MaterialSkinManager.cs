// Small stand-in replacement for the MaterialSkin library, written for this suite: the skin
// manager and its colour types. Colours are applied to the plain WinForms controls.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MaterialSkin.Controls;

namespace MaterialSkin
{
    // Values are the 0xRRGGBB colours of the Material Design palette.
    public enum Primary { Cyan900 = 0x006064, Cyan800 = 0x00838F, Cyan700 = 0x0097A7 }

    public enum Accent { Cyan700 = 0x00B8D4, CyanA700 = 0x00B8D4 }

    public enum TextShade { WHITE = 0xFFFFFF, BLACK = 0x000000 }

    public enum MouseState { HOVER, DOWN, OUT }

    public class ColorScheme
    {
        public ColorScheme(Primary primary, Primary darkPrimary, Primary lightPrimary, Accent accent, TextShade textShade)
        {
            PrimaryColor = ToColor((int)primary);
            DarkPrimaryColor = ToColor((int)darkPrimary);
            LightPrimaryColor = ToColor((int)lightPrimary);
            AccentColor = ToColor((int)accent);
            TextColor = ToColor((int)textShade);
        }

        public Color PrimaryColor { get; }
        public Color DarkPrimaryColor { get; }
        public Color LightPrimaryColor { get; }
        public Color AccentColor { get; }
        public Color TextColor { get; }

        internal static Color ToColor(int rgb)
        {
            return Color.FromArgb((rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF);
        }
    }

    public class MaterialSkinManager
    {
        public enum Themes { LIGHT, DARK }

        public static MaterialSkinManager Instance { get; } = new MaterialSkinManager();

        private readonly List<MaterialForm> forms = new List<MaterialForm>();
        private Themes theme = Themes.LIGHT;
        private ColorScheme colorScheme = new ColorScheme(
            Primary.Cyan900, Primary.Cyan800, Primary.Cyan700, Accent.Cyan700, TextShade.WHITE);

        private MaterialSkinManager()
        {
        }

        public Themes Theme
        {
            get { return theme; }
            set { theme = value; UpdateForms(); }
        }

        public ColorScheme ColorScheme
        {
            get { return colorScheme; }
            set { colorScheme = value; UpdateForms(); }
        }

        public void AddFormToManage(MaterialForm form)
        {
            forms.Add(form);
            form.Disposed += (sender, e) => forms.Remove(form);
            Apply(form);
        }

        private void UpdateForms()
        {
            foreach (var form in forms)
                Apply(form);
        }

        // Colours the control by its WinForms base type, then its children.
        private void Apply(Control control)
        {
            var background = ColorScheme.ToColor(theme == Themes.LIGHT ? 0xFAFAFA : 0x303030);
            var text = ColorScheme.ToColor(theme == Themes.LIGHT ? 0x212121 : 0xFFFFFF);

            // This stub only sets BackColor and ForeColor on stock WinForms controls and then
            // recurses into their children. The MaterialSkin library's own controls instead paint
            // themselves from the skin manager's colour scheme and theme.
            if (control is Button)
            {
                control.BackColor = colorScheme.PrimaryColor;
                control.ForeColor = colorScheme.TextColor;
            }
            else if (control is ProgressBar)
            {
                control.ForeColor = colorScheme.PrimaryColor;
            }
            else if (control is Form || control is Label || control is TextBoxBase || control is ComboBox)
            {
                control.BackColor = background;
                control.ForeColor = text;
            }

            foreach (Control child in control.Controls)
                Apply(child);
        }
    }
}
