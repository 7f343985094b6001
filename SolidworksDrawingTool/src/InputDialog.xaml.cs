/*
 * Modal text prompt: the constructor sets the caption, OK copies the text box into ResultText and
 * closes with true, and Cancel closes with false, leaving ResultText unset.
 */
using System.Windows;

namespace SolidworksDrawingTool
{
    public partial class InputDialog : Window
    {
        public string ResultText { get; private set; }

        public InputDialog(string title)
        {
            InitializeComponent();
            Title = title;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            ResultText = txtInput.Text;
            DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
