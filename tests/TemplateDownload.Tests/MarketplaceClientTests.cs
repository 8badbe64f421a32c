/*
 * Runs the marketplace client against a local server that serves a temp folder holding one
 * subfolder per category, each with a template .ini and a same-named .comments file. The
 * constructor builds that folder, starts the server with one account and writes the server's base
 * URL to the Url value of the client's settings key under the current user. The client reaches the
 * server only through that registry value. Dispose deletes the key, disposes the server and
 * removes the folder, so each test starts with its own server and files.
 */
using System;
using System.IO;
using MarketplaceServer;
using Microsoft.Win32;
using Renvivan.DEM.TemplateDownload;
using Xunit;

namespace TemplateDownload.Tests
{
    public class MarketplaceClientTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "marketplace-" + Guid.NewGuid().ToString("N"));
        private readonly LocalMarketplaceServer server;
        /// <summary>
        /// The part of SettingsKey after its first backslash, used as a path under
        /// Registry.CurrentUser.
        /// </summary>
        private readonly string subKey = MarketplaceClient.SettingsKey.Substring(MarketplaceClient.SettingsKey.IndexOf('\\') + 1);

        public MarketplaceClientTests()
        {
            string category = Path.Combine(folder, "Microsoft Office 2016");
            Directory.CreateDirectory(category);
            File.WriteAllText(Path.Combine(category, "Microsoft Word.ini"), "[IncludeRegistryTrees]\r\nHKCU\\Software\\Microsoft\\Office\\16.0\\Word\r\n");
            File.WriteAllText(Path.Combine(category, "Microsoft Word.comments"), "Word 2016 settings\r\n");
            server = new LocalMarketplaceServer(folder, 0, "anne", "secret");
            server.Start();
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(subKey))
            {
                key.SetValue("Url", server.BaseUrl);
            }
        }

        public void Dispose()
        {
            // Passing false keeps the cleanup from throwing if the key is already gone.
            Registry.CurrentUser.DeleteSubKeyTree(subKey, false);
            server.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TemplatesAreListedAndDownloaded()
        {
            using (var client = new MarketplaceClient())
            {
                client.LogOn("anne", "secret");
                MarketplaceTemplate template = Assert.Single(client.GetTemplates());
                Assert.Equal("Microsoft Word", template.Name);
                Assert.Equal("Microsoft Office 2016", template.Category);
                // The category is the subfolder name, and the description is the .comments text
                // without its trailing line break.
                Assert.Equal("Word 2016 settings", template.Description);

                string target = Path.Combine(folder, "Microsoft Word.ini");
                client.DownloadTemplate(template, target);
                Assert.Equal(File.ReadAllText(Path.Combine(folder, "Microsoft Office 2016", "Microsoft Word.ini")), File.ReadAllText(target));
                // The Size reported in the listing must match the number of bytes written to the
                // target file.
                Assert.Equal(template.Size, new FileInfo(target).Length);
            }
        }

        [Fact]
        public void RefusalsRaiseTheExceptionsTheConsoleCatches()
        {
            using (var client = new MarketplaceClient())
            {
                Assert.Throws<MarketplaceLogonException>(() => client.LogOn("anne", "wrong"));
                // Listing without a successful logon raises the logon exception as well.
                Assert.Throws<MarketplaceLogonException>(() => client.GetTemplates());

                client.LogOn("anne", "secret");
                MarketplaceTemplate template = Assert.Single(client.GetTemplates());
                // Deleting the file after it was listed leaves the server unable to send it, which
                // the client reports as a template exception.
                File.Delete(Path.Combine(folder, "Microsoft Office 2016", "Microsoft Word.ini"));
                Assert.Throws<MarketplaceTemplateException>(() => client.DownloadTemplate(template, Path.Combine(folder, "Word.ini")));
            }
        }
    }
}
