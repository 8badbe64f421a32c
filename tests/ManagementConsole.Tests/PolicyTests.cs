/*
 * Sets HKCU registry values that LockDown and Edition read, then checks what the console would
 * allow. Each test writes its keys, asserts, and restores the earlier state in finally. The
 * lock-down key is deleted outright, while the settings key gets back any RootPath it had before.
 * DeleteEmptyParents then removes the parent keys the test left empty. It walks upward only while
 * the path still holds the segment tested in its loop condition.
 */
using System;
using System.IO;
using Dorbefen.FlexProfiles.ManagementConsole;
using Microsoft.Win32;
using Xunit;

namespace ManagementConsole.Tests
{
    /// <summary>
    /// What the console reads from the registry at start: the lock-down policy and, through the
    /// root path's licence, the edition. One class, so the tests never touch the keys at the same time.
    /// </summary>
    public class PolicyTests
    {
        private const string LockDownKey = @"Software\Policies\Dorbefen\Flex Profiles\Management Console\Lockdown";

        [Fact]
        public void LockDownPolicyIsReadFromTheRegistry()
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(LockDownKey))
                {
                    // The meaning depends on the value. AllowPersonalization 2 gives view without
                    // edit. AllowUemDrive 1 allows editing the Drive folder. AllowImport 2 turns
                    // import off. Printer and ComputerEnvironment have no value and are hidden
                    // while locked down.
                    key.SetValue("LockedDown", 1, RegistryValueKind.DWord);
                    key.SetValue("AllowPersonalization", 2, RegistryValueKind.DWord);
                    key.SetValue("AllowUemDrive", 1, RegistryValueKind.DWord);
                    key.SetValue("AllowImport", 2, RegistryValueKind.DWord);
                }
                var lockDown = new LockDown();
                Assert.True(lockDown.IsLockedDown);
                Assert.True(lockDown.CanView(LockDown.AccessScope.Personalization));
                Assert.False(lockDown.CanEdit(LockDown.AccessScope.Personalization));
                Assert.True(lockDown.CanEdit(false, "Drive"));
                Assert.False(lockDown.CanView(false, "Printer"));
                Assert.False(lockDown.AllowImport);
                Assert.False(lockDown.CanView(LockDown.AccessScope.ComputerEnvironment));

                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(LockDownKey))
                {
                    key.SetValue("LockedDown", 0, RegistryValueKind.DWord);
                }
                lockDown = new LockDown();
                // With LockedDown set to 0, the remaining values no longer restrict anything:
                // Printer, hidden above, becomes editable.
                Assert.False(lockDown.IsLockedDown);
                Assert.True(lockDown.CanEdit(true, "Printer"));
            }
            finally
            {
                // Passing false avoids an exception if the key is already gone.
                Registry.CurrentUser.DeleteSubKeyTree(LockDownKey, false);
                DeleteEmptyParents(LockDownKey);
            }
        }

        [Fact]
        public void StandardEditionLeavesOutEnterpriseFolders()
        {
            string root = Path.Combine(Path.GetTempPath(), "mc-tests-" + Guid.NewGuid().ToString("N"));
            // The licence is placed under general\FlexRepository\AgentConfiguration, below the
            // root that RootPath will point to.
            string license = Path.Combine(root, @"general\FlexRepository\AgentConfiguration\License.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(license));
            File.WriteAllText(license, "<licenses><license expiryDate='2020-01-31' trialExpiryDate='2020-01-31' /></licenses>");
            const string SettingsKey = @"Software\Dorbefen\Flex Profiles\Management Console";
            bool hadKey;
            object rootPath;
            // Whether the key existed, and its RootPath value, are recorded first, so that finally
            // can put the user's own console setting back.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SettingsKey))
            {
                hadKey = key != null;
                rootPath = key?.GetValue("RootPath");
            }
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SettingsKey))
            {
                key.SetValue("RootPath", root);
            }
            try
            {
                // The share's licence has expired, so the console runs as the Standard edition.
                Assert.False(Edition.IsEnterprise);
                // Folders under Computer, and PrivilegeElevation, are refused in this edition,
                // while a plain Settings folder stays allowed.
                Assert.False(Edition.IsAllowedFlexRepositoryFolder(@"Computer\Settings\Reg"));
                Assert.False(Edition.IsAllowedFlexRepositoryFolder("PrivilegeElevation"));
                Assert.True(Edition.IsAllowedFlexRepositoryFolder(@"Settings\Reg"));
                Assert.Contains("Drive", Edition.AllowedUserEnvFolders);
                Assert.DoesNotContain("PrivilegeElevation", Edition.AllowedUserEnvFolders);
            }
            finally
            {
                // A key created by this test is deleted along with its empty parents. An existing
                // key only gets its RootPath back, or loses it if it had none before.
                if (!hadKey)
                {
                    Registry.CurrentUser.DeleteSubKeyTree(SettingsKey, false);
                    DeleteEmptyParents(SettingsKey);
                }
                else
                {
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SettingsKey))
                    {
                        if (rootPath == null)
                            key.DeleteValue("RootPath", false);
                        else
                            key.SetValue("RootPath", rootPath);
                    }
                }
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Removes the keys above a deleted test key that the test created and left empty.
        /// </summary>
        private static void DeleteEmptyParents(string keyName)
        {
            // Climbs one level at a time. For LockDownKey it visits the Management Console key,
            // then Flex Profiles, then the vendor key. Software\Policies fails the condition and
            // is never touched.
            for (string parent = Parent(keyName); parent.Contains("Dorbefen"); parent = Parent(parent))
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(parent))
                {
                    // A missing key, or one that still holds subkeys or values, ends the walk, so
                    // every key above it is kept as well.
                    if (key == null || key.SubKeyCount > 0 || key.ValueCount > 0)
                        return;
                }
                Registry.CurrentUser.DeleteSubKey(parent, false);
            }
        }

        private static string Parent(string keyName)
        {
            // Cuts at the last backslash. A name without one would make Substring throw, but the
            // loop condition stops before reaching a top-level name.
            return keyName.Substring(0, keyName.LastIndexOf('\\'));
        }
    }
}
