/*
 * Exercises the console's own settings through MainForm's ribbon commands: share and tab
 * configuration, lockdown policy, the licence dialogs, the about box and the exit prompt. Each
 * test prepares shares or registry values, then lists in order the windows Ui.Run must meet and
 * what to do on each. Policy values live under a separate policies key that the base class does
 * not restore, so DeletePolicy removes them both during and after the lockdown test. Field<T>
 * reads private fields of the dialog forms, and results are asserted partly inside steps and
 * partly after the run, from the registry and the share's config.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole;
using Dorbefen.FlexProfiles.ManagementConsole.Licensing;
using Dorbefen.FlexProfiles.ManagementConsole.UEM;
using Microsoft.Win32;
using Xunit;

namespace ManagementConsole.Tests
{
    /// <summary>
    /// The console's own settings, policy, licence, about and exit, from MainForm's ribbon commands.
    /// </summary>
    [Collection("Management Console settings key")]
    public class SettingsTests : ConsoleTestBase
    {
        [Fact]
        public void ConfiguresShareTabsVersionHistoryAndChangelog()
        {
            // Two shares, each with one config file; the test starts on the first and switches to
            // the second.
            string first = NewShare(true, @"Apps\Notepad.ini");
            string second = NewShare(true, @"Apps\Word.ini");
            UseShare(first);

            // Settings is matched twice: the first step presses Change, and the second only
            // matches once the share browser step is done and the dialog is topmost again.
            Ui.Run(Ui.Ready(form => Ui.Get<KryptonCommand>(form, "commandConfigure").PerformExecute()),
                Ui.When<Settings>(f => Field<Button>(f, "btnChange").PerformClick()),
                Ui.When<ShareBrowser>(f =>
                {
                    f.Path = second;
                    Ui.Find<Button>(f, "btnOK").PerformClick();
                }),
                Ui.When<Settings>(f =>
                {
                    Assert.Equal(second, Field<Control>(f, "labelLocation").Text);
                    Field<CheckBox>(f, "cbConditions").Checked = false;
                    Field<CheckBox>(f, "cbVersionHistory").Checked = true;
                    // Kept at 5 and read back later as the share config's MaxVersions.
                    Field<KryptonNumericUpDown>(f, "txtMaxVersions").Value = 5;
                    Field<CheckBox>(f, "cbChangelogEventlog").Checked = true;
                    Field<Button>(f, "btnOK").PerformClick();
                }),
                Ui.Ready(form =>
                {
                    // The console now works on the second share, without the conditions tab; a save keeps a version.
                    Assert.True(Ui.SelectFile(form, General(second, "Apps", "Word.ini")));
                    Ui.Get<KryptonTextBox>(form, "textTitle").Text = "Word";
                    Ui.Get<KryptonCommand>(form, "commandSave").PerformExecute();
                    var pages = Ui.Get<KryptonNavigator>(form, "navigatorEditPane").Pages.Cast<KryptonPage>();
                    Assert.DoesNotContain(Ui.Get<KryptonPage>(form, "pageConditions"), pages);
                    Assert.Contains(Ui.Get<KryptonPage>(form, "pageAdvanced"), pages);
                    Assert.Contains(Ui.Get<KryptonPage>(form, "pageVersionHistory"), pages);
                    form.Close();
                }));

            // The switch is stored in the settings key and the options in the share's own config.
            Assert.Equal(second, Registry.GetValue(@"HKEY_CURRENT_USER\" + KeyName, "RootPath", null));
            var config = new Config(Path.Combine(Environment.CurrentDirectory, second));
            Assert.False(config.ConditionsTab);
            Assert.True(config.VersionHistory);
            Assert.Equal(5, config.MaxVersions);
            Assert.True(config.ChangelogEventLog);
            // The disk changelog, untouched in the dialog, is expected to stay off.
            Assert.False(config.ChangelogDisk);
        }

        [Fact]
        public void LockDownPolicyHidesAndLocksFeatures()
        {
            string share = NewShare(true, @"Apps\Notepad.ini");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(PolicyKey + @"\Lockdown"))
            {
                key.SetValue("LockedDown", 1, RegistryValueKind.DWord);
                key.SetValue("AllowPersonalization", 2, RegistryValueKind.DWord);
                key.SetValue("AllowUemApplicationBlocking", 2, RegistryValueKind.DWord);
            }
            // Under lockdown the environments come from policy too.
            Registry.SetValue(@"HKEY_CURRENT_USER\" + PolicyKey + @"\Environments", "Test", share);
            try
            {
                Ui.Run(Ui.Ready(form =>
                    {
                        // The policy is read at start; other console tests must not see it.
                        DeletePolicy();
                        Assert.False(Ui.Get<KryptonRibbonGroup>(form, "ribbonGroupConfigure").Visible);
                        Assert.False(Ui.Get<KryptonRibbonTab>(form, "ribbonTabConditionSets").Visible);

                        // Personalization is read-only: an edit cannot be saved.
                        Assert.True(Ui.SelectFile(form, General(share, "Apps", "Notepad.ini")));
                        Ui.Get<KryptonTextBox>(form, "textTitle").Text = "Editor";
                        // After an edit Save stays disabled, so the change cannot be written.
                        Assert.False(Ui.Get<KryptonCommand>(form, "commandSave").Enabled);

                        // Application blocking is read-only: its feature configuration opens without save.
                        var tab = Ui.Get<KryptonRibbonTab>(form, "ribbonTabUserEnvironment");
                        Assert.True(tab.Visible);
                        Ui.Get<KryptonRibbon>(form, "kryptonRibbon").SelectedTab = tab;
                        var tree = Ui.Get<TreeView>(form, "treeViewUserEnv");
                        // Only the Application Blocking node is listed in the user environment
                        // tree.
                        Assert.Equal(new[] { "Application Blocking" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                        Ui.Get<KryptonCommand>(form, "commandConfigureFeature").PerformExecute();
                    }),
                    Ui.When<ApplicationBlockingGlobalConfigDialog>(f =>
                    {
                        // The dialog opens, but its OK button is disabled.
                        Assert.False(Ui.Find<Button>(f, "btnOk").Enabled);
                        Ui.Find<Button>(f, "btnCancel").PerformClick();
                    }),
                    Ui.Ready(form => form.Close()));
            }
            finally
            {
                // Removes the policy here too when the run fails before the first step deletes it.
                DeletePolicy();
            }
        }

        [Fact]
        public void LicenceDialogReportsTheLicenceFileAndRefusesAKey()
        {
            string share = NewShare(true);
            string licence = General(share, "FlexRepository", "AgentConfiguration", "License.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(licence));
            // A licence file whose dates are past, so the console reports it as expired.
            File.WriteAllText(licence, "<licenses><license expiryDate='2020-01-31' trialExpiryDate='2020-01-31' /></licenses>");
            UseShare(share);

            // The expired licence is reported at start.
            Ui.Run(Ui.When<LicenseDialog>(f =>
                {
                    // The first step is the licence dialog, not Ready, because the dialog opens at
                    // start before the main window is free.
                    Assert.StartsWith("License expired on ", Ui.Find<ListView>(f, "listView").Items[0].Text);
                    Ui.Find<Button>(f, "btnManage").PerformClick();
                }),
                Ui.When<LicenseManagementDialog>(f =>
                {
                    Ui.Find<RadioButton>(f, "radioLicenseKey").Checked = true;
                    // The key is refused, which brings up the "Invalid key" message.
                    Ui.Find<MaskedTextBox>(f, "txtKey").Text = "AAAAABBBBBCCCCCDDDDDEEEEEFFFFF";
                    Ui.Find<Button>(f, "btnOK").PerformClick();
                }),
                // (Under Mono the OK button's DialogResult closes the dialog behind the message.)
                Ui.When<Form>(f => f.GetType().Name == "MessageBoxForm" && f.Text == "Invalid key", f => f.DialogResult = DialogResult.OK),
                Ui.When<LicenseDialog>(f => Ui.Find<Button>(f, "btnOK").PerformClick()),
                Ui.Ready(form =>
                {
                    // The key was not stored; without a licence file the dialog says so.
                    Assert.Contains("<licenses>", File.ReadAllText(licence));
                    // With the file gone, the licence command's dialog is expected to report that
                    // no licence is configured.
                    File.Delete(licence);
                    Ui.Get<KryptonCommand>(form, "commandLicense").PerformExecute();
                }),
                Ui.When<LicenseDialog>(f =>
                {
                    Assert.Equal("No license configured.", Ui.Find<ListView>(f, "listView").Items[0].Text);
                    Ui.Find<Button>(f, "btnOK").PerformClick();
                }),
                Ui.Ready(form => form.Close()));
        }

        [Fact]
        public void AboutOpensTheAboutBox()
        {
            UseShare(NewShare(true));

            // The box shows its image with the version drawn on it, and OK closes it.
            Ui.Run(Ui.Ready(form => Ui.Get<KryptonCommand>(form, "commandAbout").PerformExecute()),
                Ui.When<AboutBox>(f =>
                {
                    // A background image is expected to be set.
                    Assert.NotNull(f.BackgroundImage);
                    Ui.Find<Button>(f, "btnOK").PerformClick();
                }),
                Ui.Ready(form => form.Close()));
        }

        [Fact]
        public void ExitAsksAboutUnsavedChanges()
        {
            string share = NewShare(true, @"Apps\Notepad.ini");
            UseShare(share);
            // Builds a step that answers the save question with the given button, so the same
            // prompt can be answered twice with different results.
            Func<DialogResult, Ui.Step> answer = button => Ui.When<Form>(f => f.GetType().Name == "MessageBoxForm" && f.Text == "Do you want to save your changes?",
                f => f.DialogResult = button);
            bool closed = false;

            Ui.Run(Ui.Ready(form =>
                {
                    // The flag records whether the window really closed.
                    form.FormClosed += (s, e) => closed = true;
                    Assert.True(Ui.SelectFile(form, General(share, "Apps", "Notepad.ini")));
                    Ui.Get<KryptonTextBox>(form, "textTitle").Text = "Editor";
                    // Exit after an unsaved edit asks the question; Cancel keeps the window open
                    // and the edit pending, so Save is still enabled.
                    Ui.Get<KryptonCommand>(form, "commandExit").PerformExecute();
                }),
                answer(DialogResult.Cancel),
                Ui.Ready(form =>
                {
                    Assert.False(closed);
                    Assert.True(Ui.Get<KryptonCommand>(form, "commandSave").Enabled);
                    // Closing asks again; No closes the window without saving.
                    form.Close();
                }),
                answer(DialogResult.No));

            Assert.True(closed);
            // The file on disk must not carry the discarded title.
            Assert.NotEqual("Editor", new IniFile(General(share, "Apps", "Notepad.ini")).Title);
        }

        /// <summary>
        /// Under the policies branch, outside KeyName, so the base class does not restore it.
        /// </summary>
        private const string PolicyKey = @"Software\Policies\Dorbefen\Flex Profiles\Management Console";

        private static void DeletePolicy()
        {
            Registry.CurrentUser.DeleteSubKeyTree(PolicyKey + @"\Lockdown", false);
            Registry.CurrentUser.DeleteSubKeyTree(PolicyKey + @"\Environments", false);
        }

        /// <summary>
        /// GetField with these flags finds private fields declared on the object's runtime type,
        /// without walking base types as Ui's field lookup does.
        /// </summary>
        private static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }
    }
}
