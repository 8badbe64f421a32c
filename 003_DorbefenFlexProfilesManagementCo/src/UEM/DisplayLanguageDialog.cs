using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// Edits one display language setting stored as an XML element of type "mui" whose language
    /// attribute holds a culture name such as "en-US".
    /// </summary>
    internal class DisplayLanguageDialog : UemSettingsDialog
    {
        private const string FieldLanguage = "Display language";

        private readonly KryptonComboBox comboLanguage;

        internal DisplayLanguageDialog(string folder) : base(folder)
        {
            Text = "Display Language";
            xmlType = "mui";

            comboLanguage = AddComboBox("Language", "Language:");
            // Editable, so a language this machine does not know can still be typed.
            comboLanguage.DropDownStyle = ComboBoxStyle.DropDown;
            comboLanguage.Width = scaleHelper.ScaleHorizontal(150);
            comboLanguage.Items.AddRange(CultureInfo.GetCultures(CultureTypes.SpecificCultures).Select(c => c.Name).OrderBy(n => n).ToArray());
            comboLanguage.TextChanged += (_, __) => MarkDirty();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Dispose(comboLanguage);
            }
            base.Dispose(disposing);
        }

        protected override bool LoadUemTypeSpecificAttributes()
        {
            comboLanguage.Text = setting.GetAttribute("language");
            return true;
        }

        protected override bool SaveUemTypeSpecificAttributes(string fileName)
        {
            if (validator.IsEmpty(comboLanguage, FieldLanguage)) return false;

            SetAttribute("language", comboLanguage.Text);
            return true;
        }
    }
}
