/*
 * Checks what LicenseFile reports for a missing file, an expired licence and a stored serial key,
 * through Description, RequiresAttention and the flags that tell which kind of file was read. No
 * constructor creates the folder; only tests that write a file do, so Dispose deletes it only if
 * it exists.
 */
using System;
using System.IO;
using Dorbefen.FlexProfiles.ManagementConsole.Licensing;
using Xunit;

namespace ManagementConsole.Tests
{
    /// <summary>
    /// The licence file of a configuration share, as the licence dialog reads it.
    /// </summary>
    public class LicenceTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "mc-tests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        [Fact]
        public void MissingOrExpiredLicenceIsReported()
        {
            string fileName = Path.Combine(folder, @"FlexRepository\AgentConfiguration\License.xml");
            // A file that does not exist still yields a description, but it is not flagged as
            // needing attention.
            var missing = new LicenseFile(fileName);
            Assert.Equal("No license configured.", missing.Description);
            Assert.False(missing.RequiresAttention);

            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            // Both the expiry and the trial expiry dates lie in the past, so the file reads as an
            // expired licence.
            File.WriteAllText(fileName, "<licenses><license expiryDate='2020-01-31' trialExpiryDate='2020-01-31' /></licenses>");
            var expired = new LicenseFile(fileName);
            Assert.True(expired.IsDorbefenLicenseFile);
            Assert.Equal("License expired on 2020-01-31.", expired.Description);
            Assert.True(expired.RequiresAttention);
        }

        [Fact]
        public void LicenceKeyIsRefused()
        {
            string fileName = Path.Combine(folder, "License.xml");
            // The key is refused by IsValidSerial, yet SaveKey still stores it below.
            Assert.False(RenvivanLicense.IsValidSerial("AAAAA-BBBBB-CCCCC-DDDDD-EEEEE"));

            // A key can be stored, but the FlexEngine checks it and refuses it.
            Assert.Equal(System.Windows.Forms.DialogResult.OK, LicenseUtils.SaveKey(fileName, "AAAAA-BBBBB-CCCCC-DDDDD-EEEEE", message => Assert.Fail(message)));
            var licenseFile = new LicenseFile(fileName);
            Assert.True(licenseFile.IsRenvivanLicenseKey);
            Assert.Equal("Serial number refused.", licenseFile.Description);
            Assert.True(licenseFile.RequiresAttention);
        }
    }
}
