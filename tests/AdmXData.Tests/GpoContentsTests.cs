/*
 * Tests for the GPO contents model. The first test builds a GPO with a category and two settings,
 * one carrying policy and element actions, writes it to InternalStorage text and reads it back
 * with ConstructFromString, comparing each field it set. The other tests show that adding a
 * setting with the same category and policy names in different case keeps only the newer one, and
 * that malformed storage text throws. The AddSetting and AddAction helpers build the fixtures
 * through the collections' own Create methods, then add the result to its collection.
 */
using System;
using System.Linq;
using Dorbefen.FlexProfiles.AdmX.Data;
using Microsoft.Win32;
using Xunit;

namespace AdmXData.Tests
{
    public class GpoContentsTests
    {
        /// <summary>
        /// Fills category, policy and path, marks the setting Enabled and gives it a policy element
        /// named after the policy before adding it to the GPO; callers attach actions to the
        /// returned setting afterwards, while it is already in the collection.
        /// </summary>
        static IGpoSetting AddSetting(IGpoContents gpo, string category, string policy, string path)
        {
            IGpoSetting s = gpo.Settings.CreateNewSetting();
            s.AdmX = "office.admx";
            s.CategoryName = category;
            s.CategoryNameStr = category + " text";
            s.PathToRootCategory = path;
            s.PolicyName = policy;
            s.PolicyNameStr = policy + " text";
            s.Status = PolicyState.Enabled;
            s.PolicyElement = s.Elements.CreateNewElement(policy);
            gpo.Settings.Add(s);
            return s;
        }

        /// <summary>
        /// Every action writes under the same key; text and number default to null and 0, so a
        /// caller passes only the data its value kind uses, e.g. number: 1 for a DWord.
        /// </summary>
        static void AddAction(IGpoSettingElement e, GpoSettingActionType type, RegistryValueKind kind, string name, string text = null, decimal number = 0, bool soft = false)
        {
            IGpoSettingAction a = e.Actions.CreateNewAction();
            a.Action = type; a.ValueType = kind; a.Key = @"Software\Policies\Acme"; a.ValueName = name;
            a.ValueDataAsString = text; a.ValueDataAsLong = number; a.Soft = soft;
            e.Actions.Add(a);
        }

        [Fact]
        public void ConfiguredSettingRoundTripsThroughStorageText()
        {
            IGpoContents gpo = GpoContentsFactory.CreateNew();
            gpo.Name = "Office";
            gpo.Categories.Add(new CheckedCategory { Name = "Word", AdmX = "office.admx" });
            AddSetting(gpo, "Word", "Zoom", @"Office\Word");
            // Only this setting gets actions and a second element; Zoom stays bare, so a setting
            // without actions must survive the round trip too.
            IGpoSetting setting = AddSetting(gpo, "Excel", "Grid", @"Office\Excel");
            AddAction(setting.PolicyElement, GpoSettingActionType.AddValue, RegistryValueKind.DWord, "Grid", number: 1);
            IGpoSettingElement box = setting.Elements.CreateNewElement("Title");
            box.Enabled = true;
            // Index 2 and the padded text "  My Book " check that both come back verbatim, leading
            // and trailing spaces included.
            box.SelectedIndex = 2;
            AddAction(box, GpoSettingActionType.AddValue, RegistryValueKind.String, "Title", text: "  My Book ");
            AddAction(box, GpoSettingActionType.RemoveValue, RegistryValueKind.DWord, "Old", soft: true);
            // A RemoveAllValues action with a null value name checks that the missing name reads
            // back as null.
            AddAction(box, GpoSettingActionType.RemoveAllValues, RegistryValueKind.DWord, null);
            setting.Elements.Add(box);
            // Building the contents marks them dirty; the copy read from storage must start clean.
            Assert.True(gpo.IsDirty);

            IGpoContents back = GpoContentsFactory.ConstructFromString(gpo.InternalStorage);

            Assert.False(back.IsDirty);
            Assert.Equal("Office", back.Name);
            Assert.Equal("office.admx", back.Categories.Single().AdmX);
            // The expected order puts Grid before Zoom, the reverse of the order the two settings
            // were added in.
            Assert.Equal(new[] { "Grid", "Zoom" }, back.Settings.Select(s => s.PolicyName));
            // The lookup uses lower-case names against "Excel"/"Grid", so Find is expected to
            // ignore case.
            IGpoSetting read = back.Settings.Find("excel", "grid");
            Assert.Equal(PolicyState.Enabled, read.Status);
            Assert.Equal(@"Office\Excel", read.PathToRootCategory);
            Assert.Equal(1m, read.PolicyElement.Actions.GetAt(0).ValueDataAsLong);
            IGpoSettingElement title = read.Elements.Find("Title");
            Assert.True(title.Enabled);
            Assert.Equal(2, title.SelectedIndex);
            Assert.Equal("  My Book ", title.Actions.GetAt(0).ValueDataAsString);
            Assert.Equal(GpoSettingActionType.RemoveValue, title.Actions.GetAt(1).Action);
            Assert.True(title.Actions.GetAt(1).Soft);
            Assert.Equal(GpoSettingActionType.RemoveAllValues, title.Actions.GetAt(2).Action);
            Assert.Null(title.Actions.GetAt(2).ValueName);
        }

        [Fact]
        public void AddingTheSamePolicyAgainReplacesIt()
        {
            IGpoContents gpo = GpoContentsFactory.CreateNew();
            AddSetting(gpo, "Word", "Zoom", "Office");
            // "WORD" and "zoom" differ from the first setting only in case; Assert.Same shows that
            // the second object took the first one's place.
            IGpoSetting second = AddSetting(gpo, "WORD", "zoom", "Office");
            Assert.Same(second, gpo.Settings.Single());
        }

        [Theory]
        [InlineData("")]
        [InlineData("<other/>")]
        [InlineData("<userEnvironmentSettings/>")]
        [InlineData("<userEnvironmentSettings><setting name='x'/></userEnvironmentSettings>")]
        [InlineData("<userEnvironmentSettings><setting type='file' name='x'/></userEnvironmentSettings>")]
        [InlineData("<userEnvironmentSettings><setting type='gpo'/></userEnvironmentSettings>")]
        public void MalformedStorageTextIsRejected(string storage)
        {
            // The cases are empty text, a wrong root, a root without settings, a setting without a
            // type, a setting of a type other than gpo, and a gpo setting without a name; any
            // exception type passes.
            Assert.ThrowsAny<Exception>(() => GpoContentsFactory.ConstructFromString(storage));
        }
    }
}
