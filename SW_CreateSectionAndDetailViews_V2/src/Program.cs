/*
 * Starts the Windows Forms application on a single-threaded apartment thread, with visual styles
 * on, and runs InputUI as the main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace SW_CreateSectionAndDetailViews_V2
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must run before the first window is created, since WinForms throws an
            // InvalidOperationException once one exists.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new InputUI());
        }
    }
}
