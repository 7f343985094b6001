/*
 * Collects drawing-view settings for one sheet. The constructor chooses which controls appear from
 * the sheet's position: a single sheet shows everything, the last of several sheets shows only the
 * flat-pattern checkbox (pre-checked), and earlier sheets hide that checkbox. OK checks view
 * count, base view, scale and rotation in that order and stops at the first failure with a
 * message. Only when all checks pass does it publish the properties and close with true.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SolidworksDrawingTool
{
    public partial class InputGridWindow : Window
    {
        public int ViewCount { get; private set; }
        public string BaseViewName { get; private set; }
        public string Scale { get; private set; }

        public double RotationAngle { get; private set; }

        public bool IsIsometric { get; private set; }
        public bool IsFlatpattern { get; private set; }

        public InputGridWindow(int sheetIndex, int totalSheets)
        {
            InitializeComponent();

            // These defaults let OK pass the scale and rotation checks unchanged: "1:1" parses to
            // a ratio of 1 and "0" to a rotation of 0.
            cmbScale.Text = "1:1";
            txtRotation.Text = "0";

            if (totalSheets == 1)
            {
                ShowAllControls();
            }
            else
            {
                // sheetIndex is compared with totalSheets, so it is treated as 1-based; for
                // example, sheet 3 of 3 gets the flat-pattern-only layout and sheet 2 of 3 the
                // layout without it.
                if (sheetIndex == totalSheets)
                {
                    ShowOnlyFlatPattern();
                    chkFlatPattern.IsChecked = true;
                }
                else
                {
                    ShowAllExceptFlatPattern();
                }
            }
        }

        void ShowAllControls()
        {
            cmbViewCount.Visibility = Visibility.Visible;
            cmbViewName.Visibility = Visibility.Visible;
            cmbScale.Visibility = Visibility.Visible;
            txtRotation.Visibility = Visibility.Visible;
            chkIsometric.Visibility = Visibility.Visible;
            chkFlatPattern.Visibility = Visibility.Visible;
        }

        void ShowAllExceptFlatPattern()
        {
            cmbViewCount.Visibility = Visibility.Visible;
            cmbViewName.Visibility = Visibility.Visible;
            cmbScale.Visibility = Visibility.Visible;
            txtRotation.Visibility = Visibility.Visible;
            chkIsometric.Visibility = Visibility.Visible;
            chkFlatPattern.Visibility = Visibility.Collapsed;
        }

        void ShowOnlyFlatPattern()
        {
            cmbViewCount.Visibility = Visibility.Collapsed;
            cmbViewName.Visibility = Visibility.Collapsed;
            cmbScale.Visibility = Visibility.Collapsed;
            txtRotation.Visibility = Visibility.Collapsed;
            chkIsometric.Visibility = Visibility.Collapsed;
            chkFlatPattern.Visibility = Visibility.Visible;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            var countItem = cmbViewCount.SelectedItem as ComboBoxItem;

            if (countItem == null)
            {
                MessageBox.Show("Select number of views.");
                return;
            }

            var viewItem = cmbViewName.SelectedItem as ComboBoxItem;

            if (viewItem == null)
            {
                MessageBox.Show("Select base view.");
                return;
            }

            // The selected item's content must be integer text; int.Parse throws here rather than
            // showing a message if it is not.
            int count = int.Parse(countItem.Content.ToString());
            string view = viewItem.Content.ToString();
            double scale;

            // The ratio is used only to validate the format; Scale below stores the typed text,
            // not the computed ratio.
            if (!TryParseScale(cmbScale.Text, out scale))
            {
                MessageBox.Show("Scale must be in X:Y format (example 1:2).");
                return;
            }

            double rotation;

            // Parsed with the current culture, so the accepted decimal separator follows system
            // settings.
            if (!double.TryParse(txtRotation.Text, out rotation))
            {
                MessageBox.Show("Invalid rotation angle.");
                return;
            }

            // All properties are assigned together only after every check passes, so a rejected OK
            // leaves them unchanged and keeps the dialog open.
            ViewCount = count;
            BaseViewName = view;
            Scale = cmbScale.Text;
            RotationAngle = rotation;
            IsIsometric = chkIsometric.IsChecked == true;
            IsFlatpattern = chkFlatPattern.IsChecked == true;

            DialogResult = true;
        }

        /// <summary>
        /// Splits on ':' and needs exactly two numeric parts with a nonzero right side; for
        /// example, "1:2" gives 0.5 and "2:1" gives 2, while "1:0", "1:2:3" or blank text return
        /// false with ratio left at 1.0.
        /// </summary>
        bool TryParseScale(string scaleText, out double ratio)
        {
            ratio = 1.0;

            if (string.IsNullOrWhiteSpace(scaleText))
                return false;

            string[] parts = scaleText.Split(':');

            if (parts.Length != 2)
                return false;

            double left;
            double right;

            if (!double.TryParse(parts[0], out left))
                return false;

            if (!double.TryParse(parts[1], out right) || right == 0)
                return false;

            ratio = left / right;
            return true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
