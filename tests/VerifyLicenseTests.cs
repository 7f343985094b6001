/*
 * Calls LicenseCheck's static checks directly and reads the message box each one shows. The
 * constructor installs and clears recording, and xUnit builds a new instance per test, so each
 * test starts with no boxes.
 */
using System;
using VerifyLicense;
using Xunit;

namespace DrawingTool.Tests
{
    public class VerifyLicenseTests
    {
        public VerifyLicenseTests()
        {
            MessageBoxes.Install();
            MessageBoxes.Clear();
        }

        [Fact]
        public void LicenseExpired_IsTrueAfterExpiryDay_AndSaysSo()
        {
            // The test only holds once today is past the fixed expiry day, so that is asserted
            // first.
            Assert.True(DateTime.Now.Date > new DateTime(2026, 5, 15));
            Assert.True(LicenseCheck.LicenseExpired());
            Assert.StartsWith("License expired", Assert.Single(MessageBoxes.Shown));
        }

        [Theory]
        [InlineData("31.0.0")]
        [InlineData("32.1.0")]
        [InlineData("33.0.0")]
        public void CADVersionCheck_AcceptsVersionsContaining31To33_Silently(string version)
        {
            // Versions 31 to 33 pass with no box shown.
            Assert.True(LicenseCheck.CADVersionCheck(version));
            Assert.Empty(MessageBoxes.Shown);
        }

        [Fact]
        public void CADVersionCheck_RefusesOtherVersions_NamingTheCurrentOne()
        {
            var version = "30.0.0";
            Assert.False(LicenseCheck.CADVersionCheck(version));
            var text = Assert.Single(MessageBoxes.Shown);
            Assert.Contains("version mismatch", text);
            // A refused version gets one box that ends with the version passed in.
            Assert.EndsWith("Current Version : " + version, text);
        }

        [Fact]
        public void CheckMachineID_RefusesThisMachine()
        {
            // This machine is not authorised, and that is reported in a single box.
            Assert.False(LicenseCheck.CheckMachineID());
            Assert.StartsWith("Machine not authorized", Assert.Single(MessageBoxes.Shown));
        }
    }
}
