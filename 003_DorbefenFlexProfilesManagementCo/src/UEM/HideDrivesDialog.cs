using System;
using System.Collections.Generic;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.Search;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// Settings dialog that stores the hidden drive letters A to Z as one integer bitmask in the
    /// "driveMask" attribute, with bit i standing for the i-th letter.
    /// </summary>
    internal class HideDrivesDialog : UemSettingsDialog
    {
        private readonly KryptonLabel label;
        private readonly KryptonCheckBox[] drives;
        
        private const string SearchFieldHideDrives = "Hide drives";


        /// <summary>
        /// Initializes a new instance of the <see cref="HideDrivesDialog"/> class.
        /// </summary>
        /// <param name="folder">The folder containing the XML files that represent profiles in which the user
        /// settings are stored.</param>
        internal HideDrivesDialog(string folder)
            : base(folder)
        {
            Text = "Hide Drives";
            xmlType = "hideDrives";

            label = AddLabel("labelDrive", "Hide drives:");
            
            this.drives = new KryptonCheckBox[26];
            int i = 0;
            for (char letter = 'A'; letter <= 'Z'; letter++)
            {
                string name = String.Format("cb{0}", new String(letter, 1));
                string drive = String.Format("{0}:\\", new String(letter, 1));

                // The checkboxes are laid out seven per row. Index 0 sits beside the label, and
                // every seventh index (H, O, V) starts a new row at the first box's left edge. The
                // others sit 50 pixels right of their predecessor.
                if (i == 0)
                {
                    this.drives[i] = AddCheckbox(name, drive, label);
                    this.drives[i].Left += 10;
                    this.drives[i].Left = 102;
                }
                else if (i % 7 == 0)
                {
                    this.drives[i] = AddCheckbox(name, drive);
                    this.drives[i].Left = this.drives[0].Left;
                }
                else
                {
                    this.drives[i] = AddCheckbox(name, drive, this.drives[i - 1]);
                    this.drives[i].Left = this.drives[i - 1].Left + 50;
                }

                i++;
            }
        }


        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UemSettingsDialog.Dispose(label);
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Loads the UEM type specific attributes.
        /// </summary>
        /// <returns><code>true</code> if settings could be loaded successfully; otherwise, <code>false</code>.</returns>
        protected override bool LoadUemTypeSpecificAttributes()
        {
            int driveMask;
            // A missing or non-numeric attribute is treated as an empty mask, so every checkbox is
            // cleared rather than the load failing.
            if (!Int32.TryParse(setting.GetAttribute("driveMask"), out driveMask))
            {
                driveMask = 0;
            }

            for (int i = 0; i < 26; i++)
            {
                // Bit i maps to checkbox i, so A is bit 0 and Z is bit 25. A mask of 5 checks A
                // and C.
                drives[i].Checked = (driveMask & (1 << i)) != 0;
            }
            
            return true;
        }


        /// <summary>
        /// Saves the UEM type specific attributes.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns><code>true</code> if settings could be saved successfully; otherwise, <code>false</code>.</returns>
        protected override bool SaveUemTypeSpecificAttributes(string fileName)
        {
            int driveMask = 0;
            
            for (int i = 0; i < 26; i++)
            {
                // Each bit is added at most once, so the sum equals a bitwise OR. Checking A, C
                // and D gives 1 + 4 + 8 = 13. With 26 bits the mask stays below 2^26 and cannot
                // overflow an int.
                if (drives[i].Checked)
                    driveMask += 1<<i;
            }

            // An empty selection is refused, so a stored mask is never 0.
            if (driveMask == 0)
            {
                // The result is the negation of the value ShowErrorMessage returns, so whether the
                // save counts as failed depends on that value.
                return !validator.ShowErrorMessage("No drive letters selected.");
            }
            
            SetAttribute("driveMask", driveMask.ToString());
            
            return true;
        }

                
        /// <summary>
        /// Gets the search fields.
        /// </summary>
        /// <returns>The list of search fields.</returns>
        private static IList<string> GetSearchFields()
        {
            return new[] { SearchFieldHideDrives };
        }


        /// <summary>
        /// Gets the values for each search field.
        /// </summary>
        /// <param name="setting">The setting XML element
        /// that contains the application filters.</param>
        /// <returns>Collection of searchable values keyed by the field names.</returns>
        private static Dictionary<string, string> GetSearchValues(XmlElement setting)
        {
            Dictionary<string, string> searchValues = new Dictionary<string,string>();

            int driveMask;
            // An unparsable mask adds no entry, so the setting has no "Hide drives" search value
            // at all.
            if (int.TryParse(setting.GetAttribute("driveMask"), out driveMask))
            {
                List<string> drives = new List<string>();

                int i = 0;
                for (char letter = 'A'; letter <= 'Z'; letter++)
                {
                    // The same bit order as loading is used here, so the search text lists the
                    // drives in letter order.
                    if ((driveMask & (1 << i)) != 0)
                    {
                        drives.Add(String.Format("{0}:\\", letter));
                    }
                    i++;
                }

                searchValues[SearchFieldHideDrives] = SearchUtilities.MultipleValuesToText(drives);
            }

            return searchValues;
        }
    }
}
