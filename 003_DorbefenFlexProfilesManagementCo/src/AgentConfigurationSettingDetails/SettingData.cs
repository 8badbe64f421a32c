using System.Collections.Generic;
using System.Globalization;

namespace Dorbefen.FlexProfiles.ManagementConsole.AgentConfigurationSettingDetails
{
    /// <summary>
    /// One agent configuration setting: its display name, the control that edits it and its
    /// value. A ComboBox takes its choices from "code-label" strings (the file holds the code,
    /// the grid shows the label); a TextBox or NumberBox takes its default from the first string.
    /// </summary>
    public class SettingData
    {
        private readonly ControlType controlType;
        private readonly string defaultValue = string.Empty;
        private string value;

        public string DisplayName { get; set; }

        /// <summary>
        /// Choices of a ComboBox, code to label; empty for the other controls.
        /// </summary>
        public Dictionary<string, string> PresetValues { get; } = new Dictionary<string, string>();

        public bool Hidden { get; set; }

        public bool RemoveFromRegistry { get; set; }

        public SettingData(string displayName, ControlType controlType, params string[] values)
        {
            DisplayName = displayName;
            this.controlType = controlType;
            if (controlType == ControlType.ComboBox)
            {
                foreach (string preset in values)
                {
                    string[] parts = preset.Split(new[] { '-' }, 2);
                    PresetValues[parts[0]] = parts.Length == 2 ? parts[1] : parts[0];
                }
            }
            else if (values.Length > 0)
            {
                defaultValue = values[0];
            }
            value = defaultValue;
        }

        public SettingData(SettingData other)
        {
            DisplayName = other.DisplayName;
            controlType = other.controlType;
            defaultValue = other.defaultValue;
            value = other.value;
            PresetValues = new Dictionary<string, string>(other.PresetValues);
            Hidden = other.Hidden;
            RemoveFromRegistry = other.RemoveFromRegistry;
        }

        public static SettingData Define(string displayName, ControlType controlType, params string[] values)
        {
            return new SettingData(displayName, controlType, values);
        }

        public ControlType GetControlType()
        {
            return controlType;
        }

        public string GetValue()
        {
            return value;
        }

        /// <summary>
        /// Takes a value read from the file (a combo's code) or typed in the grid (a combo's
        /// label) and returns false, keeping the old value, when it does not fit the control.
        /// </summary>
        public bool SetValue(string newValue, bool fromFile)
        {
            if (newValue == AgentConfigurationConstants.RemoveFromRegistry.Key || newValue == AgentConfigurationConstants.RemoveFromRegistry.Value)
            {
                value = newValue;
                return true;
            }

            switch (controlType)
            {
                case ControlType.ComboBox:
                    if (fromFile)
                    {
                        if (!PresetValues.TryGetValue(newValue, out string label))
                        {
                            return false;
                        }
                        newValue = label;
                    }
                    else if (!PresetValues.ContainsValue(newValue))
                    {
                        return false;
                    }
                    break;
                case ControlType.NumberBox:
                    if (!int.TryParse(newValue, NumberStyles.None, CultureInfo.InvariantCulture, out _))
                    {
                        return false;
                    }
                    break;
            }

            value = newValue;
            return true;
        }

        public void ResetValue()
        {
            value = defaultValue;
        }
    }
}
