/*
 * Starts the application only after the licence checks pass. Main stores the result of
 * PerformLicenseCheck in LicenseCheckPassed and opens Form1 only when it is true. Otherwise the
 * process ends after the failing check's message box.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using SolidWorks.Interop.sldworks;
using VerifyLicense;

namespace AddNotes
{
    static class Program
    {
        /// <summary>
        /// Set once in Main; other code can read it but only Program can change it.
        /// </summary>
        public static bool LicenseCheckPassed { get; private set; }

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Perform license check BEFORE running Form1
            LicenseCheckPassed = PerformLicenseCheck();

            if (LicenseCheckPassed)
            {
                Application.Run(new Form1()); // Only run Form1 if license is OK
            }


        }

        /// <summary>
        /// Runs the checks in order and stops at the first failure with its own message. SolidWorks
        /// must be reached first because the version check reads its RevisionNumber. Expiry,
        /// version and machine ID are each judged by LicenseCheck.
        /// </summary>
        private static bool PerformLicenseCheck()
        {

            // connect solidworks with App plugin
            SldWorks swApp = null;
            try
            {
                swApp = (SldWorks)Marshal.GetActiveObject("SldWorks.Application");
            }
            catch (Exception ex)
            {
                MessageBox.Show("SolidWorks is not running.");
                return false;
            }

            // Check expire time
            if (LicenseCheck.LicenseExpired())
            {
                MessageBox.Show("License check failed. Please contact support.");
                return false;
            }

            // Check CAD Version
            if (!LicenseCheck.CADVersionCheck(swApp.RevisionNumber()))
            {
                MessageBox.Show("Incompatible SolidWorks version. Please use a supported version.");
                return false;
            }


            // Check machine ID
            if (!LicenseCheck.CheckMachineID())
            {
                MessageBox.Show("Machine ID mismatch. License is not valid for this machine.");
                return false;
            }

            return true; // All checks passed
        }
    }
}
