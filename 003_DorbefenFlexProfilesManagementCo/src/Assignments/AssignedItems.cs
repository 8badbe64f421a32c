using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.Assignments
{
    public class AssignedItems
    {
        // Private Data        
        Dictionary<string, List<Assignment>> assignedItems = new Dictionary<string, List<Assignment>>(StringComparer.OrdinalIgnoreCase);
        List<string> errorInfo                             = new List<string>();
        private readonly string generalFolder;

        public bool HasErrors { get { return errorInfo.Count > 0; } }
        
        public static AssignedItems Collect(string generalFolder)
        {
            var assignedItems = new AssignedItems(generalFolder);
            try
            {
                // A missing assignments folder is not an error and yields an empty collection.
                var assDir = Path.Combine(Path.Combine(generalFolder, "FlexRepository"), "Assignments");
                if (Directory.Exists(assDir))
                {
                    foreach (string path in Directory.GetFiles(assDir, "*.xml"))
                    {
                        try
                        {
                            var assignment = new Assignment(path);
                            foreach (var item in assignment.Items)
                                assignedItems.AddItem(item, assignment);
                        }
                        catch (Exception ex)
                        {
                            // One bad assignment file is recorded and skipped so the rest are
                            // still collected.
                            assignedItems.AddError(string.Format("Error processing assignment '{0}':", Path.GetFileNameWithoutExtension(path)), ex.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                assignedItems.AddError("Error processing assignments:", ex.Message);
            }
            return assignedItems;
        }

        private AssignedItems(string generalFolder)
        {
            // A trailing separator makes the prefix removal in GetRelativePath leave no leading
            // separator.
            if (!generalFolder.EndsWith(Path.DirectorySeparatorChar.ToString())) generalFolder += Path.DirectorySeparatorChar;
            this.generalFolder = generalFolder;
        }
        
        public bool Contains(string item)
        {
            item = GetRelativePath(item);
            return assignedItems.ContainsKey(item);
        }

        /// <summary>
        /// Writes the assignments of an item to a rich text box
        /// </summary>
        /// <param name="item">The item to be rendered</param>
        /// <param name="rtb">A RichTextBox to which the output is written</param>
        /// <returns>The number of assignments found</returns>
        public int RenderOutput(string item, Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.RichTextBoxEx rtb)
        {
            //Clear currenty output
            rtb.Clear();

            var errorCount = 0;
            // Check if the file or folder we will reset exists in any assignment
            if (Contains(item))
            {
                var relativePath = GetRelativePath(item);
                var assignmentsForItem = assignedItems[relativePath];
                // Now sort the assignments by assignment name
                assignmentsForItem.Sort((a1, a2) => string.Compare(a1.Name, a2.Name, true));
                assignmentsForItem.ForEach(a => a.RenderOutput(rtb));
                // This is the number of assignments rendered, not an error count.
                errorCount = assignmentsForItem.Count;
            }

            return errorCount;
        }

        /// <summary>
        /// Cuts off CSEs items folder to only get the folders underneath that specify practically how they would end up within the tree view
        /// </summary>
        /// <param name="item">The item to be rendered</param>
        /// <returns>A relative file path</returns>
        private string GetRelativePath(string item)
        {
            if (item.StartsWith(generalFolder, StringComparison.OrdinalIgnoreCase))
                item = item.Substring(generalFolder.Length).Replace(Path.DirectorySeparatorChar, '\\');
            return item;
        }

        public void ShowErrorInfo()
        {
            var sb = new StringBuilder();
            foreach (var text in errorInfo)
                sb.AppendLine(text);

            System.Windows.Forms.MessageBox.Show(sb.ToString(), "Renvivan Dynamic Environment Manager",
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }

        void AddItem(string item, Assignment assignment)
        {
            if (!assignedItems.TryGetValue(item, out var list))
                list = new List<Assignment>();

            list.Add(assignment);
            assignedItems[item] = list;
        }

        void AddError(string label, string error)
        {
            // A blank line separates each error block from the one before it.
            if (HasErrors)
                errorInfo.Add(string.Empty);

            errorInfo.Add(label);
            // Multi-line exception messages are split into indented lines; empty lines are
            // dropped.
            foreach (var err in error.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
                errorInfo.Add(string.Format("   {0}", err));
        }
    }
}
