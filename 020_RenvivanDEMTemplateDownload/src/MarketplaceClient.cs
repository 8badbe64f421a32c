using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Xml;
using Microsoft.Win32;

namespace Renvivan.DEM.TemplateDownload
{
    /// <summary>
    /// Client of the Marketplace REST services: logs on, lists the configuration templates and
    /// downloads them. Calls block, so callers run them off the UI thread.
    /// </summary>
    public class MarketplaceClient : IDisposable
    {
        /// <summary>
        /// The registry key whose Url value holds the Marketplace's base address.
        /// </summary>
        internal const string SettingsKey = @"HKEY_CURRENT_USER\Software\Dorbefen\Flex Profiles\Management Console\Marketplace";

        private readonly HttpClient client;

        /// <summary>
        /// Initializes a new instance of the <see cref="MarketplaceClient"/> class with the base
        /// address from the registry.
        /// </summary>
        /// <exception cref="MarketplaceException">No valid base address is configured.</exception>
        public MarketplaceClient()
        {
            string url = Registry.GetValue(SettingsKey, "Url", null) as string;
            Uri baseAddress;
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url.TrimEnd('/') + "/", UriKind.Absolute, out baseAddress))
            {
                throw new MarketplaceException(string.Format(
                    "No Marketplace address is configured (registry value Url in {0}).", SettingsKey));
            }

            client = new HttpClient { BaseAddress = baseAddress };
        }

        public void Dispose()
        {
            client.Dispose();
        }

        /// <summary>
        /// Logs on to the Marketplace; later requests carry the session token it returns.
        /// </summary>
        /// <exception cref="MarketplaceLogonException">The credentials are refused.</exception>
        /// <exception cref="MarketplaceException">The Marketplace cannot be reached.</exception>
        public void LogOn(string userName, string password)
        {
            string body;
            using (var writer = new JsonWriter())
            {
                writer.Add("userName", userName);
                writer.Add("password", password);
                body = writer.ToString();
            }

            var request = new HttpRequestMessage(HttpMethod.Post, "logon")
            {
                Content = new StringContent(body, Encoding.UTF8, "application/json")
            };
            string token = Read(request, reader => reader.GetString("token"));
            if (string.IsNullOrEmpty(token))
            {
                throw new MarketplaceLogonException("The Marketplace returned no session token.");
            }

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }

        /// <summary>
        /// Returns the templates the Marketplace offers.
        /// </summary>
        /// <exception cref="MarketplaceLogonException">Not logged on, or the session expired.</exception>
        /// <exception cref="MarketplaceException">The Marketplace cannot be reached or its reply is not valid.</exception>
        public IList<MarketplaceTemplate> GetTemplates()
        {
            return Read(new HttpRequestMessage(HttpMethod.Get, "templates"), reader =>
            {
                var templates = new List<MarketplaceTemplate>();
                while (reader.MoveToNextArrayElement("templates"))
                {
                    templates.Add(new MarketplaceTemplate
                    {
                        Id = reader.GetString("id"),
                        Name = reader.GetString("name"),
                        Category = reader.GetString("category") ?? string.Empty,
                        Description = reader.GetString("description"),
                        Size = reader.GetLong("size") ?? 0
                    });
                }
                return templates;
            });
        }

        /// <summary>
        /// Downloads the template's Flex config file to fileName, replacing any file there.
        /// </summary>
        /// <exception cref="MarketplaceTemplateException">The Marketplace no longer holds the template.</exception>
        /// <exception cref="MarketplaceLogonException">Not logged on, or the session expired.</exception>
        /// <exception cref="MarketplaceException">The Marketplace cannot be reached.</exception>
        public void DownloadTemplate(MarketplaceTemplate template, string fileName)
        {
            string path = "templates/" + string.Join("/", template.Id.Split('/').Select(Uri.EscapeDataString)) + "/content";
            using (HttpResponseMessage response = Send(new HttpRequestMessage(HttpMethod.Get, path)))
            {
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    throw new MarketplaceTemplateException(string.Format(
                        "The template '{0}' is not available: {1}", template.Name, ErrorMessage(response)));
                }

                EnsureSuccess(response);
                using (Stream content = response.Content.ReadAsStreamAsync().GetAwaiter().GetResult())
                using (FileStream file = File.Create(fileName))
                {
                    content.CopyTo(file);
                }
            }
        }

        private T Read<T>(HttpRequestMessage request, Func<JsonReader, T> read)
        {
            using (HttpResponseMessage response = Send(request))
            {
                EnsureSuccess(response);
                try
                {
                    using (var reader = new JsonReader(response.Content.ReadAsStreamAsync().GetAwaiter().GetResult()))
                    {
                        return read(reader);
                    }
                }
                catch (XmlException ex)
                {
                    throw new MarketplaceException("The Marketplace's reply is not valid JSON.", ex);
                }
            }
        }

        private HttpResponseMessage Send(HttpRequestMessage request)
        {
            try
            {
                return client.SendAsync(request).GetAwaiter().GetResult();
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is OperationCanceledException || ex is WebException)
            {
                throw new MarketplaceException(string.Format(
                    "The Marketplace at {0} cannot be reached: {1}", client.BaseAddress, ex.GetBaseException().Message), ex);
            }
        }

        private static void EnsureSuccess(HttpResponseMessage response)
        {
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new MarketplaceLogonException(ErrorMessage(response));
            }

            if (!response.IsSuccessStatusCode)
            {
                throw new MarketplaceException(string.Format("The Marketplace refused the request: {0}", ErrorMessage(response)));
            }
        }

        /// <summary>
        /// The message of an error reply ({"message": …}), else its status.
        /// </summary>
        private static string ErrorMessage(HttpResponseMessage response)
        {
            try
            {
                using (var reader = new JsonReader(response.Content.ReadAsStreamAsync().GetAwaiter().GetResult()))
                {
                    string message = reader.GetString("message");
                    if (!string.IsNullOrEmpty(message))
                    {
                        return message;
                    }
                }
            }
            catch (XmlException)
            {
            }

            return string.Format("{0} {1}", (int)response.StatusCode, response.ReasonPhrase);
        }
    }
}
