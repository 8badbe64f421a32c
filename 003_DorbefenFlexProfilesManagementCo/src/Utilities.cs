using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using Microsoft.Win32;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    /// <summary>
    /// Small helpers shared by the windows and the configuration classes.
    /// </summary>
    public static class Utilities
    {
        public static bool AltShiftPressed
        {
            get { return (Control.ModifierKeys & (Keys.Alt | Keys.Shift)) == (Keys.Alt | Keys.Shift); }
        }

        public static XmlElement CreateXml(string name)
        {
            return new XmlDocument().CreateElement(name);
        }

        public static void SaveWithUtf8BOM(XmlDocument document, string fileName)
        {
            using (var writer = new StreamWriter(fileName, false, new UTF8Encoding(true)))
            {
                document.Save(writer);
            }
        }

        public static void CreateFolderIfNecessary(string folder)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }

        public static void DeleteFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                File.SetAttributes(fileName, FileAttributes.Normal);
                File.Delete(fileName);
            }
        }

        /// <summary>
        /// The desktop.ini that Explorer writes into folders is not a Flex config file.
        /// </summary>
        public static bool IsFileExplorerDesktopIniFile(FileInfo fileInfo)
        {
            return string.Compare(fileInfo.Name, "desktop.ini", StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Reads a value of the console's settings key. A value found only under the old company's
        /// key is copied to the current key first.
        /// </summary>
        public static string RegistryValueUpgrader(string valueName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Constants.SettingsRegistryKey))
            {
                object value = key?.GetValue(valueName);
                if (value != null)
                {
                    return value as string;
                }
            }
            using (RegistryKey oldKey = Registry.CurrentUser.OpenSubKey(Constants.SettingsRegistryKey.Replace("Dorbefen", Constants.OldCompanyName)))
            {
                object value = oldKey?.GetValue(valueName);
                if (value != null)
                {
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Constants.SettingsRegistryKey))
                    {
                        key.SetValue(valueName, value);
                    }
                }
                return value as string;
            }
        }

        /// <summary>
        /// The path of a folder node below its root node, e.g. "Office\Word"; empty for a root.
        /// </summary>
        public static string GetRelativePath(TreeNode node)
        {
            var names = new List<string>();
            for (; node != null && node.Parent != null; node = node.Parent)
            {
                names.Insert(0, node.Text);
            }
            return string.Join("\\", names);
        }

        public static bool ContainsApplicationTemplate(List<string> binarySettings)
        {
            return binarySettings.Exists(setting => setting.StartsWith(@"Templates\"));
        }

        /// <summary>
        /// Splits a command line into its arguments; quotes group words and are removed.
        /// </summary>
        public static string[] SplitCommandLine(string commandLine)
        {
            return Regex.Matches(commandLine, "(\"[^\"]*\"|[^\\s\"])+")
                .Cast<Match>()
                .Select(match => match.Value.Replace("\"", string.Empty))
                .ToArray();
        }

        /// <summary>
        /// Removes %NAME% references from a text.
        /// </summary>
        public static void RemoveAnyReferences(ref string text)
        {
            text = Regex.Replace(text, "%[^%]+%", string.Empty);
        }

        public static string GetMarketVersion()
        {
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            return string.Format("Version {0}.{1}", version.Major, version.Minor);
        }

        public static string GetMenuItemText(object sender)
        {
            var item = sender as KryptonContextMenuItem;
            return item == null ? null : item.Text.Revert();
        }

        public static string GetMenuItemTag(object sender)
        {
            var item = sender as KryptonContextMenuItem;
            return item == null ? null : item.Tag as string;
        }

        public static void FindChildControl<T>(Control parent, string controlName, out T control) where T : class
        {
            control = parent.Controls.Find(controlName, true).FirstOrDefault() as T;
        }

        /// <summary>
        /// Finds a button of the ribbon by the name it was given as its Tag.
        /// </summary>
        public static KryptonRibbonGroupButton FindRibbonButton(KryptonRibbon ribbon, string name)
        {
            foreach (KryptonRibbonTab tab in ribbon.RibbonTabs)
                foreach (KryptonRibbonGroup group in tab.Groups)
                    foreach (KryptonRibbonGroupContainer container in group.Items)
                        foreach (KryptonRibbonGroupItem item in container.Items)
                        {
                            var button = item as KryptonRibbonGroupButton;
                            if (button != null && button.Tag as string == name)
                                return button;
                        }
            return null;
        }

        /// <summary>
        /// Multiline text boxes do not select all their text on Ctrl+A by themselves.
        /// </summary>
        public static void FixSelectAllForMultilineTextBox(KryptonTextBox textBox)
        {
            textBox.KeyDown += (sender, e) =>
            {
                if (e.Control && e.KeyCode == Keys.A)
                {
                    textBox.SelectAll();
                    e.SuppressKeyPress = true;
                }
            };
        }

        public static void SetDoubleBuffering(Control control, bool enabled)
        {
            typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(control, enabled, null);
        }

        public static void TextBoxPositiveNumber_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar);
        }

        /// <summary>
        /// Digits, and a minus sign as the first character.
        /// </summary>
        public static void TextBoxNumber_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) &&
                !(e.KeyChar == '-' && (sender as TextBoxBase).SelectionStart == 0);
        }

        /// <summary>
        /// Text boxes chained through their Tag: each one is enabled only while the one before it
        /// is enabled and holds text.
        /// </summary>
        public static void HandleTextBoxChain(Control textBox)
        {
            for (var next = textBox.Tag as Control; next != null; textBox = next, next = next.Tag as Control)
            {
                next.Enabled = textBox.Enabled && textBox.Text.Length > 0;
            }
        }

        public static string BrowseForFolder(string folder, string description)
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = folder, Description = description })
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : folder;
            }
        }

        /// <summary>
        /// Lets the user pick a file for the control; true when one was picked.
        /// </summary>
        public static bool BrowseFile(Control control, string description, string filter)
        {
            using (var dialog = new OpenFileDialogAdapter { FileName = control.Text, Title = description, Filter = filter, CheckFileExists = true })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    control.Text = dialog.FileName;
                    return true;
                }
            }
            return false;
        }
    }
}
