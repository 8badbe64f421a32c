// Stand-in for the Microsoft Graph v4 client and the request builders the OneDrive parts call; each request goes over HttpClient to the caller's base URL.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Microsoft.Graph
{
    public interface IAuthenticationProvider
    {
        Task AuthenticateRequestAsync(HttpRequestMessage request);
    }

    public delegate Task AuthenticateRequestAsyncDelegate(HttpRequestMessage request);

    public class DelegateAuthenticationProvider : IAuthenticationProvider
    {
        private readonly AuthenticateRequestAsyncDelegate authenticate;
        public DelegateAuthenticationProvider(AuthenticateRequestAsyncDelegate authenticateRequestAsyncDelegate) { authenticate = authenticateRequestAsyncDelegate; }
        public Task AuthenticateRequestAsync(HttpRequestMessage request) { return authenticate(request); }
    }

    public class GraphServiceClient
    {
        /// <summary>
        /// One HttpClient is shared by every client here, with no retry, redirect or compression
        /// handlers, whereas the Graph client sends through its HttpProvider, whose default
        /// pipeline adds retry and redirect handling.
        /// </summary>
        private static readonly HttpClient http = new HttpClient();

        public GraphServiceClient(string baseUrl, IAuthenticationProvider authenticationProvider)
        {
            BaseUrl = baseUrl.TrimEnd('/');
            AuthenticationProvider = authenticationProvider;
        }

        public string BaseUrl { get; }
        public IAuthenticationProvider AuthenticationProvider { get; }
        public UserRequestBuilder Me => new UserRequestBuilder(BaseUrl + "/me", this);
        public GraphServiceUsersCollectionRequestBuilder Users => new GraphServiceUsersCollectionRequestBuilder(BaseUrl + "/users", this);

        /// <summary>Sends one authenticated request and returns the response body; a failed request throws ServiceException with the server's error.</summary>
        internal async Task<string> SendAsync(HttpMethod method, string url, HttpContent content = null, IDictionary<string, string> headers = null)
        {
            using (var request = new HttpRequestMessage(method, url) { Content = content })
            {
                if (headers != null)
                    foreach (var header in headers)
                        request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                await AuthenticationProvider.AuthenticateRequestAsync(request);
                using (var response = await http.SendAsync(request))
                {
                    string body = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        Error error = null;
                        try { error = JObject.Parse(body)["error"]?.ToObject<Error>(); } catch { }
                        throw new ServiceException(error ?? new Error { Code = response.StatusCode.ToString(), Message = body });
                    }
                    return body;
                }
            }
        }

        internal static TPage ReadPage<TPage, T>(string body) where TPage : List<T>, new()
        {
            var page = new TPage();
            // Only the value array is read, so the page holds just the items of this one response;
            // the Graph client's page also reads @odata.nextLink and offers a NextPageRequest for
            // the following page.
            page.AddRange(JObject.Parse(body)["value"].ToObject<List<T>>());
            return page;
        }
    }

    public abstract class BaseRequestBuilder
    {
        protected BaseRequestBuilder(string requestUrl, GraphServiceClient client) { RequestUrl = requestUrl; Client = client; }
        public string RequestUrl { get; }
        public GraphServiceClient Client { get; }
    }

    public class UserRequestBuilder : BaseRequestBuilder
    {
        public UserRequestBuilder(string url, GraphServiceClient client) : base(url, client) { }
        public DriveRequestBuilder Drive => new DriveRequestBuilder(RequestUrl + "/drive", Client);
    }

    public class DriveRequestBuilder : BaseRequestBuilder
    {
        public DriveRequestBuilder(string url, GraphServiceClient client) : base(url, client) { }
        public DriveSpecialCollectionRequestBuilder Special => new DriveSpecialCollectionRequestBuilder(RequestUrl + "/special", Client);
    }

    public class DriveSpecialCollectionRequestBuilder : BaseRequestBuilder
    {
        public DriveSpecialCollectionRequestBuilder(string url, GraphServiceClient client) : base(url, client) { }
        public DriveItemRequestBuilder this[string id] => new DriveItemRequestBuilder(RequestUrl + "/" + id, Client);
    }

    public class DriveItemRequestBuilder : BaseRequestBuilder
    {
        public DriveItemRequestBuilder(string url, GraphServiceClient client) : base(url, client) { }
        public DriveItemRequestBuilder ItemWithPath(string path) => new DriveItemRequestBuilder(RequestUrl + ":/" + path.TrimStart('/') + ":", Client);
        public DriveItemRequest Request() => new DriveItemRequest(RequestUrl, Client);
        public DriveItemChildrenCollectionRequestBuilder Children => new DriveItemChildrenCollectionRequestBuilder(RequestUrl + "/children", Client);
        public DriveItemVersionsCollectionRequestBuilder Versions => new DriveItemVersionsCollectionRequestBuilder(RequestUrl + "/versions", Client);
        public DriveItemContentRequestBuilder Content => new DriveItemContentRequestBuilder(RequestUrl + "/content", Client);
    }

    public class DriveItemRequest : BaseRequestBuilder
    {
        public DriveItemRequest(string url, GraphServiceClient client) : base(url, client) { }
        public async Task<DriveItem> GetAsync() => JObject.Parse(await Client.SendAsync(HttpMethod.Get, RequestUrl)).ToObject<DriveItem>();
        public Task DeleteAsync() => Client.SendAsync(HttpMethod.Delete, RequestUrl);
    }

    public class DriveItemChildrenCollectionRequestBuilder : BaseRequestBuilder
    {
        public DriveItemChildrenCollectionRequestBuilder(string url, GraphServiceClient client) : base(url, client) { }
        public DriveItemChildrenCollectionRequest Request() => new DriveItemChildrenCollectionRequest(RequestUrl, Client);
    }

    public class DriveItemChildrenCollectionRequest : BaseRequestBuilder
    {
        public DriveItemChildrenCollectionRequest(string url, GraphServiceClient client) : base(url, client) { }
        /// <summary>Retries on throttling in the real client; accepted here (the local server does not throttle).</summary>
        public DriveItemChildrenCollectionRequest WithMaxRetry(int maxRetry) => this;
        public async Task<IDriveItemChildrenCollectionPage> GetAsync() => GraphServiceClient.ReadPage<DriveItemChildrenCollectionPage, DriveItem>(await Client.SendAsync(HttpMethod.Get, RequestUrl));
    }

    public class DriveItemVersionsCollectionRequestBuilder : BaseRequestBuilder
    {
        public DriveItemVersionsCollectionRequestBuilder(string url, GraphServiceClient client) : base(url, client) { }
        public DriveItemVersionsCollectionRequest Request() => new DriveItemVersionsCollectionRequest(RequestUrl, Client);
        public DriveItemVersionRequestBuilder this[string id] => new DriveItemVersionRequestBuilder(RequestUrl + "/" + Uri.EscapeDataString(id), Client);
    }

    public class DriveItemVersionsCollectionRequest : BaseRequestBuilder
    {
        public DriveItemVersionsCollectionRequest(string url, GraphServiceClient client) : base(url, client) { }
        public async Task<IDriveItemVersionsCollectionPage> GetAsync() => GraphServiceClient.ReadPage<DriveItemVersionsCollectionPage, DriveItemVersion>(await Client.SendAsync(HttpMethod.Get, RequestUrl));
    }

    public class DriveItemVersionRequestBuilder : BaseRequestBuilder
    {
        public DriveItemVersionRequestBuilder(string url, GraphServiceClient client) : base(url, client) { }
        public DriveItemVersionRestoreVersionRequestBuilder RestoreVersion() => new DriveItemVersionRestoreVersionRequestBuilder(RequestUrl + "/restoreVersion", Client);
    }

    public class DriveItemVersionRestoreVersionRequestBuilder : BaseRequestBuilder
    {
        public DriveItemVersionRestoreVersionRequestBuilder(string url, GraphServiceClient client) : base(url, client) { }
        public DriveItemVersionRestoreVersionRequest Request() => new DriveItemVersionRestoreVersionRequest(RequestUrl, Client);
    }

    public class DriveItemVersionRestoreVersionRequest : BaseRequestBuilder
    {
        public DriveItemVersionRestoreVersionRequest(string url, GraphServiceClient client) : base(url, client) { }
        public Task PostAsync() => Client.SendAsync(HttpMethod.Post, RequestUrl, new StringContent(""));
    }

    public class DriveItemContentRequestBuilder : BaseRequestBuilder
    {
        public DriveItemContentRequestBuilder(string url, GraphServiceClient client) : base(url, client) { }
        public DriveItemContentRequest Request() => new DriveItemContentRequest(RequestUrl, Client);
    }

    public class DriveItemContentRequest : BaseRequestBuilder
    {
        public DriveItemContentRequest(string url, GraphServiceClient client) : base(url, client) { }
        public async Task<T> PutAsync<T>(Stream content) => JObject.Parse(await Client.SendAsync(HttpMethod.Put, RequestUrl, new StreamContent(content))).ToObject<T>();
    }

    public class GraphServiceUsersCollectionRequestBuilder : BaseRequestBuilder
    {
        public GraphServiceUsersCollectionRequestBuilder(string url, GraphServiceClient client) : base(url, client) { }
        public GraphServiceUsersCollectionRequest Request() => new GraphServiceUsersCollectionRequest(RequestUrl, Client);
    }

    public class GraphServiceUsersCollectionRequest : BaseRequestBuilder
    {
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        private string filter;
        public GraphServiceUsersCollectionRequest(string url, GraphServiceClient client) : base(url, client) { }
        public GraphServiceUsersCollectionRequest Header(string name, string value) { headers[name] = value; return this; }
        public GraphServiceUsersCollectionRequest Filter(string value) { filter = value; return this; }
        public async Task<IGraphServiceUsersCollectionPage> GetAsync() =>
            GraphServiceClient.ReadPage<GraphServiceUsersCollectionPage, User>(await Client.SendAsync(HttpMethod.Get, filter == null ? RequestUrl : RequestUrl + "?$filter=" + Uri.EscapeDataString(filter), null, headers));
    }
}
