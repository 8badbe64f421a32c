/*
 * Exercises the ADMX template features end to end on live forms inside Ui.Run: importing templates
 * into a store and removing one, validating the stored set, building and filtering the category
 * tree, and editing one policy into a GPO's stored XML and back. Each test works on its own
 * Repository, disposed at the end, and reaches form members by names passed as strings. Dialogs a
 * step opens are answered by Ui.Answer or Ui.AnswerMessageBox, set up just before that step.
 * Checks read the browser's ListView rows, the loaded templates, files in the store, the category
 * trees and the GPO's InternalStorage text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.AdmX.Data;
using Dorbefen.FlexProfiles.AdmX.Model;
using Dorbefen.FlexProfiles.AdmX.Model.Templates;
using Dorbefen.FlexProfiles.AdmX.UI;
using Xunit;
using TreeNode = Dorbefen.FlexProfiles.AdmX.Model.TreeNode;

namespace AdmX.Tests
{
    public class AdmXTests
    {
        /// <summary>
        /// The tree and edit tests mark this category as checked in a new GPO, paired with
        /// sample.admx, so that category counts as chosen for the GPO.
        /// </summary>
        const string SampleCategory = "Test.Policies.Sample:SampleCategory";

        /// <summary>
        /// Hands the results to the browser's CopyToTemplateStorage by name and casts what comes
        /// back to a list; every copy in these tests, skipped and overwritten ones included,
        /// expects that list empty.
        /// </summary>
        static List<ImportResult> Copy(TemplateBrowser browser, params ImportResult[] results)
        {
            return (List<ImportResult>)Ui.Call(browser, "CopyToTemplateStorage", results.ToList());
        }

        /// <summary>
        /// One cell text per row in the list's display order, so the assertions check order as well
        /// as content.
        /// </summary>
        static string[] Rows(ListView list, int column)
        {
            return list.Items.Cast<ListViewItem>().Select(i => i.SubItems[column].Text).ToArray();
        }

        [Fact]
        public void ImportsTemplatesIntoTheStoreListsThemAndRemovesOneNotInUse()
        {
            Ui.Run(() =>
            {
                using (var repo = new Repository())
                {
                    // The loader on the repository folder supplies the TemplateFactory the browser
                    // works on and the removal check reads back.
                    var loader = new GpoLoader(repo.Folder);
                    // Use counts per template file; marking sample.admx as used once is what keeps
                    // it through the removal below.
                    var inUse = new Dictionary<string, int> { { "sample.admx", 1 } };
                    using (var browser = new TemplateBrowser(loader.TemplateFactory, inUse, repo.Store))
                    {
                        browser.Show();
                        var importer = new Importer();
                        var imported = new List<ImportResult>();
                        var failed = new List<ImportResult>();
                        // Imports the data folder's templates directory, filling imported and
                        // failed by ref; the callback's argument is ignored.
                        importer.ImportFolder(Path.Combine(Repository.Data, "templates"), ref imported, ref failed, _ => { });
                        Assert.Empty(failed);
                        Assert.Empty(Copy(browser, imported.ToArray()));

                        // The same file again: skipped, then overwritten, after the override prompt.
                        string sample = Path.Combine(Repository.Data, "templates", "sample.admx");
                        // Taken before the repeat imports, so Unchanged compares later lookups
                        // with the template object stored at this point.
                        StoredSample first = new StoredSample(loader);
                        ImportResult again = importer.ImportSingleFile(sample);
                        // The answer is arranged before Copy runs; _btnSkip keeps the stored
                        // template, so Skipped is set and the same object is still found.
                        Ui.Answer(f => f is TemplateOverrideForm, f => Ui.Click(f, "_btnSkip"));
                        Assert.Empty(Copy(browser, again));
                        Assert.True(again.Skipped);
                        Assert.True(first.Unchanged);

                        again = importer.ImportSingleFile(sample);
                        // btnOverwrite replaces the stored template: Skipped stays false and
                        // FindTemplate now returns a different object, so Unchanged turns false.
                        Ui.Answer(f => f is TemplateOverrideForm, f => Ui.Click(f, "btnOverwrite"));
                        Assert.Empty(Copy(browser, again));
                        Assert.False(again.Skipped);
                        Assert.False(first.Unchanged);

                        // LoadList is invoked by name so _list is filled before its rows are read.
                        Ui.Call(browser, "LoadList");
                        ListView list = Ui.Field<ListView>(browser, "_list");
                        Assert.Equal(new[] { "sample.admx", "vendor.admx" }, Rows(list, 0));
                        // Column 1 holds x for sample.admx, the one entry of the in-use map, and
                        // is empty for vendor.admx.
                        Assert.Equal(new[] { "x", "" }, Rows(list, 1));

                        // Both selected: the template in use stays.
                        foreach (ListViewItem item in list.Items)
                            item.Selected = true;
                        // The Yes answer is set up before the removal handler, which is called
                        // directly with a null sender.
                        Ui.AnswerMessageBox(DialogResult.Yes);
                        Ui.Call(browser, "_mnuRemoveSelected_Click", null, EventArgs.Empty);
                        Assert.Equal(new[] { "sample.admx" }, Rows(list, 0));
                        // Removal reaches the factory as well as the store: vendor.admx and its
                        // en-US .adml are deleted while sample.adml stays.
                        Assert.Equal(new[] { "sample.admx" }, loader.TemplateFactory.Templates.Select(t => t.AdmX.RelativePath));
                        Assert.False(File.Exists(Path.Combine(repo.Store, "vendor.admx")));
                        Assert.False(File.Exists(Path.Combine(repo.Store, "en-US", "vendor.adml")));
                        Assert.True(File.Exists(Path.Combine(repo.Store, "en-US", "sample.adml")));
                    }
                }
            });
        }

        /// <summary>
        /// Remembers the stored sample template, to tell whether it was replaced since.
        /// </summary>
        sealed class StoredSample
        {
            readonly GpoLoader _loader;
            readonly object _template;

            public StoredSample(GpoLoader loader)
            {
                _loader = loader;
                _template = loader.TemplateFactory.FindTemplate("sample.admx");
                Assert.NotNull(_template);
            }

            public bool Unchanged
            {
                // ReferenceEquals rather than equality: a skip leaves the same instance, while an
                // overwrite of the same file puts a new one in the factory.
                get { return ReferenceEquals(_template, _loader.TemplateFactory.FindTemplate("sample.admx")); }
            }
        }

        [Fact]
        public void ValidationReportsUnsupportedTemplatesAndClashingNamespaces()
        {
            Ui.Run(() =>
            {
                // The three paths given to Repository are the templates this test validates, one
                // from the clash folder; the in-use map is empty.
                using (var repo = new Repository("templates/sample.admx", "templates/vendor.admx", "clash/clash.admx"))
                {
                    var loader = new GpoLoader(repo.Folder);
                    using (var browser = new TemplateBrowser(loader.TemplateFactory, new Dictionary<string, int>(), repo.Store))
                    {
                        browser.Show();
                        // The OK answer is set up before _btnValidate_Click, for the message box
                        // shown during it.
                        Ui.AnswerMessageBox(DialogResult.OK);
                        Ui.Call(browser, "_btnValidate_Click", null, EventArgs.Empty);

                        ListView list = Ui.Field<ListView>(browser, "_list");
                        // Rows are sorted by name; column 2 gives each finding: clash.admx and
                        // sample.admx each name the other as sharing a target namespace, and
                        // vendor.admx is flagged for unsupported registry locations.
                        Assert.Equal(new[] { "clash.admx", "sample.admx", "vendor.admx" }, Rows(list, 0));
                        Assert.Equal(new[]
                        {
                            "Target namespace clash with 'sample.admx'",
                            "Target namespace clash with 'clash.admx'",
                            "Only contains unsupported registry location(s)",
                        }, Rows(list, 2));
                    }
                }
            });
        }

        [Fact]
        public void LoadsTheStoreIntoTheCategoryTreeAndFiltersIt()
        {
            Ui.Run(() =>
            {
                using (var repo = new Repository("templates/sample.admx", "templates/vendor.admx"))
                {
                    var loader = new GpoLoader(repo.Folder);
                    Tree tree = loader.TreeOfCategories;
                    // User names are sorted before comparing so the check does not depend on child
                    // order; the machine side holds only the sample application.
                    Assert.Equal(new[] { "Sample Application", "Vendor Application" }, tree.User.Children.Select(n => n.Category.NameString).OrderBy(n => n));
                    Assert.Equal(new[] { "Sample Application" }, tree.Machine.Children.Select(n => n.Category.NameString));

                    // The categories chosen for one ADMX-based setting.
                    IGpoContents gpo = GpoContentsFactory.CreateNew();
                    gpo.Categories.Add(new CheckedCategory { Name = SampleCategory, AdmX = "sample.admx" });
                    // With only the sample category checked, the tree filtered for this GPO keeps
                    // a single user category carrying both sample policies.
                    TreeNode mine = loader.FilterTreeOfCategoriesForSpecificGpo(gpo).User.Children.Single();
                    Assert.Equal(new[] { "Greeting text", "Retry count" }, mine.Policies.Select(p => p.NameString).OrderBy(n => n));

                    // A search text, as GpoForm applies it: found in the options of one policy.
                    var filter = new TreeFilter { ListOfCategories = new List<string> { SampleCategory }, Storage = gpo.Settings, FilterText = "retries" };
                    TreeNode found = Factory.PruneTree(tree.User, filter).Children.Single();
                    Assert.Equal(new[] { "Retry count" }, found.Policies.Select(p => p.NameString));
                }
            });
        }

        [Fact]
        public void EditsAPolicyIntoStoredXmlAndLoadsItAgain()
        {
            Ui.Run(() =>
            {
                using (var repo = new Repository("templates/sample.admx"))
                {
                    Tree tree = new GpoLoader(repo.Folder).TreeOfCategories;
                    TreeNode node = tree.User.Children.Single();
                    Policy policy = node.Policies.Single(p => p.Name == "SampleText");
                    IGpoContents gpo = GpoContentsFactory.CreateNew();
                    gpo.Name = "Sample";
                    gpo.Categories.Add(new CheckedCategory { Name = SampleCategory, AdmX = "sample.admx" });
                    // The editor takes a parent GpoForm built on the same tree and GPO.
                    var parent = new GpoForm(tree, gpo);

                    string enabled;
                    using (var editor = new Editor(parent, node, gpo, policy, false, false))
                    {
                        editor.Show();
                        Ui.Find<RadioButton>(editor, "_radioEnabled").Checked = true;
                        Ui.Find<TextBox>(editor, "textBoxGreetingText").Text = "Hello";
                        Ui.Click(editor, "_btnApply");
                        // The enabled XML is saved before the Disabled apply overwrites
                        // InternalStorage, and the reload below starts from it.
                        enabled = gpo.InternalStorage;
                        Assert.Contains("<Status>Enabled</Status>", enabled);
                        // The greeting value carries xml:space="preserve" so whitespace in the
                        // text is kept; TextEnabled is written as 1 alongside it.
                        Assert.Contains("<ValueName>Greeting</ValueName><ValueData xml:space=\"preserve\">Hello</ValueData>", enabled);
                        Assert.Contains("<ValueName>TextEnabled</ValueName><ValueData>1</ValueData>", enabled);

                        Ui.Find<RadioButton>(editor, "_radioDisabled").Checked = true;
                        Ui.Click(editor, "_btnApply");
                        string disabled = gpo.InternalStorage;
                        Assert.Contains("<Status>Disabled</Status>", disabled);
                        // Disabling writes a RemoveValue action for Greeting under
                        // Software\Policies\Sample in place of the value.
                        Assert.Contains("<Action>RemoveValue</Action><Key>Software\\Policies\\Sample</Key><ValueName>Greeting</ValueName>", disabled);
                    }

                    // Rebuilt from the saved enabled XML, so the second editor must show Enabled
                    // and "Hello", not the later disabled state.
                    IGpoContents reloaded = GpoContentsFactory.ConstructFromString(enabled);
                    using (var editor = new Editor(parent, node, reloaded, policy, false, false))
                    {
                        editor.Show();
                        Assert.True(Ui.Find<RadioButton>(editor, "_radioEnabled").Checked);
                        Assert.Equal("Hello", Ui.Find<TextBox>(editor, "textBoxGreetingText").Text);
                    }
                }
            });
        }
    }
}
