/*
 * Gates use of the tool with three independent static checks: an expiry date, a version string,
 * and the address of the machine's first active network adapter. On failure each check shows a
 * desktop-only message box. CADVersionCheck and CheckMachineID return true on a pass, but
 * LicenseExpired returns true on failure. The checks share no state, so callers choose their
 * order.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace VerifyLicense
{
    public class LicenseCheck
    {
        public static bool LicenseExpired()
        {
            var expiryDate = new DateTime(2026, 5, 15);
            var today = DateTime.Now;

            // Days truncates toward zero, so 10 hours past the expiry midnight gives 0 and still
            // passes; expiry starts at the following midnight.
            if ((expiryDate - today).Days < 0)
            {
                MessageBox.Show("License expired. Please contact BRIBERIO for further communications.", "Hole Tools", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                return true;
            }
            return false;
        }

        public static bool CADVersionCheck(string cadVersion)
        {
            // Substring matching means any version text containing one of these digit pairs
            // anywhere passes.
            if (cadVersion.Contains("31") || cadVersion.Contains("32") || cadVersion.Contains("33"))
                return true;

            MessageBox.Show("SolidWorks version mismatch. Please open SolidWorks 2025 version and run the module. Current Version : " + cadVersion, "Drawing Generation", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            return false;
        }

        public static bool CheckMachineID()
        {
            string MAC_ID = GetActiveMacAddress();
            string id = "00-00-00-00-00-00";

            // A null address from GetActiveMacAddress compares unequal here, so a machine with no
            // qualifying adapter is rejected.
            if (string.Equals(MAC_ID, id, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            else
            {
                MessageBox.Show("Machine not authorized. Please contact BRIBERIO for further communications.", "Drawing Generation", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            }

            return false;
        }

        /// <summary>
        /// Uses the first adapter that is up and is Ethernet or Wi-Fi, in enumeration order, and
        /// returns null if none has an address.
        /// </summary>
        private static string GetActiveMacAddress()
        {
            // Get all network interfaces
            var interfaces = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up &&
                           (n.NetworkInterfaceType == NetworkInterfaceType.Ethernet ||
                            n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211));

            foreach (var networkInterface in interfaces)
            {
                string macAddress = networkInterface.GetPhysicalAddress().ToString();

                if (!string.IsNullOrEmpty(macAddress))
                {
                    // Format MAC address with dashes
                    return string.Join("-", Enumerable.Range(0, macAddress.Length / 2)
                        .Select(i => macAddress.Substring(i * 2, 2)));
                }
            }

            return null;
        }
    }
}
