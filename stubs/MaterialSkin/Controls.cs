// Small stand-in replacement for the MaterialSkin library, written for this suite: the controls,
// as plain WinForms controls with the properties the designers set.
using System.Drawing;
using System.Windows.Forms;

namespace MaterialSkin.Controls
{
    public class MaterialForm : Form
    {
    }

    public class MaterialButton : Button
    {
        public enum MaterialButtonDensity { Default, Dense }

        public enum MaterialButtonType { Text, Outlined, Contained }

        public MaterialButtonDensity Density { get; set; }
        public int Depth { get; set; }
        public bool HighEmphasis { get; set; }
        public Image Icon { get; set; }
        public MouseState MouseState { get; set; }
        public Color NoAccentTextColor { get; set; }
        public MaterialButtonType Type { get; set; }
        public bool UseAccentColor { get; set; }
    }

    public class MaterialLabel : Label
    {
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
    }

    public class MaterialMultiLineTextBox : TextBox
    {
        public MaterialMultiLineTextBox()
        {
            Multiline = true;
        }

        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
    }

    public class MaterialProgressBar : ProgressBar
    {
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
    }

    public class MaterialComboBox : ComboBox
    {
        private int startIndex;

        public bool AutoResize { get; set; }
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }

        // The designer sets this after Items.AddRange, so the item can be selected here.
        public int StartIndex
        {
            get { return startIndex; }
            set
            {
                startIndex = value;
                if (value >= 0 && value < Items.Count)
                    SelectedIndex = value;
            }
        }

        // The designer sets an owner-draw mode, so the items are drawn here as plain text.
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds,
                    e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
