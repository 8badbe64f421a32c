// Stand-in for the configuration template Marketplace: serves the Flex config templates (*.ini) of a local folder on 127.0.0.1, with logon, the template list with each template's metadata, and download.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace MarketplaceServer
{
    /// <summary>
    /// Runs an HTTP server on the loopback address over a folder of .ini templates. The constructor
    /// fixes the port, probing for a free one when given 0. Start runs an accept loop that hands
    /// each request to Handle on its own task until the listener stops, which Dispose causes. POST
    /// /logon checks the JSON user name and password and returns a new GUID token kept in sessions,
    /// and every GET under /templates needs that token as a Bearer header. GET /templates lists the
    /// metadata of the .ini files below the folder, sorted by path, and GET
    /// /templates/&lt;id&gt;/content sends a file's bytes, with failures answered as JSON messages.
    /// </summary>
    public class LocalMarketplaceServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly ConcurrentDictionary<string, string> sessions = new ConcurrentDictionary<string, string>();
        private readonly string userName, password;

        /// <summary>
        /// Serves the templates in folder on 127.0.0.1:port (0 picks a free port). Logon accepts the
        /// given user name and password; with none given, any non-empty user name and password.
        /// </summary>
        public LocalMarketplaceServer(string folder, int port, string userName = null, string password = null)
        {
            Root = Path.GetFullPath(folder);
            Directory.CreateDirectory(Root);
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            this.userName = userName;
            this.password = password;
            listener.Prefixes.Add(BaseUrl);
        }

        public string Root { get; }
        public int Port { get; }
        /// <summary>The base address to give the client (registry value Url).</summary>
        public string BaseUrl => "http://127.0.0.1:" + Port + "/";

        public static void Main(string[] args)
        {
            if (args.Length != 2 && args.Length != 4)
            {
                Console.Error.WriteLine("usage: MarketplaceServer.exe <folder> <port> [<user> <password>]");
                Environment.Exit(1);
            }
            var server = new LocalMarketplaceServer(args[0], int.Parse(args[1]), args.ElementAtOrDefault(2), args.ElementAtOrDefault(3));
            server.Start();
            Console.WriteLine("Serving the templates in {0} at {1}", server.Root, server.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch { break; }
                    var _ = Task.Run(() => Handle(context));
                }
            });
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                string[] segments = request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(Uri.UnescapeDataString).ToArray();
                if (request.HttpMethod == "POST" && segments.SequenceEqual(new[] { "logon" }))
                {
                    LogOn(request, response);
                    return;
                }
                if (segments.FirstOrDefault() != "templates" || request.HttpMethod != "GET")
                {
                    SendError(response, 404, request.HttpMethod + " " + request.Url.AbsolutePath + " is not supported here.");
                    return;
                }
                string authorization = request.Headers["Authorization"] ?? string.Empty;
                if (!authorization.StartsWith("Bearer ") || !sessions.ContainsKey(authorization.Substring(7)))
                {
                    SendError(response, 401, "Not logged on to the Marketplace.");
                    return;
                }
                if (segments.Length == 1)
                {
                    SendJson(response, 200, new JObject
                    {
                        ["templates"] = new JArray(Directory.EnumerateFiles(Root, "*.ini", SearchOption.AllDirectories)
                            .OrderBy(f => f, StringComparer.OrdinalIgnoreCase).Select(Metadata))
                    });
                }
                else if (segments.Length > 2 && segments.Last() == "content" && !segments.Contains(".."))
                {
                    string id = string.Join("/", segments.Skip(1).Take(segments.Length - 2));
                    string file = Path.Combine(Root, id.Replace('/', Path.DirectorySeparatorChar) + ".ini");
                    if (!File.Exists(file))
                    {
                        SendError(response, 404, "No template " + id + ".");
                        return;
                    }
                    byte[] body = File.ReadAllBytes(file);
                    response.ContentType = "application/octet-stream";
                    response.ContentLength64 = body.Length;
                    response.OutputStream.Write(body, 0, body.Length);
                    response.Close();
                }
                else
                {
                    SendError(response, 404, "GET " + request.Url.AbsolutePath + " is not supported here.");
                }
            }
            catch (Exception ex)
            {
                try { SendError(response, 500, ex.Message); } catch { }
            }
        }

        private void LogOn(HttpListenerRequest request, HttpListenerResponse response)
        {
            JObject body;
            using (var reader = new StreamReader(request.InputStream))
                body = JObject.Parse(reader.ReadToEnd());
            string user = (string)body["userName"], pass = (string)body["password"];
            bool accepted = userName == null
                ? !string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(pass)
                : user == userName && pass == password;
            if (!accepted)
            {
                SendError(response, 401, "Invalid user name or password.");
                return;
            }
            string token = Guid.NewGuid().ToString("N");
            sessions[token] = user;
            SendJson(response, 200, new JObject { ["token"] = token });
        }

        /// <summary>
        /// A template's id is its path under the folder without ".ini"; its description is the text
        /// of the comments file beside it (name.comments), as the console keeps comments.
        /// </summary>
        private JObject Metadata(string file)
        {
            string relative = file.Substring(Root.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/');
            string id = relative.Substring(0, relative.Length - ".ini".Length);
            int slash = id.LastIndexOf('/');
            string comments = Path.ChangeExtension(file, ".comments");
            return new JObject
            {
                ["id"] = id,
                ["name"] = Path.GetFileNameWithoutExtension(file),
                ["category"] = slash < 0 ? string.Empty : id.Substring(0, slash),
                ["description"] = File.Exists(comments) ? File.ReadAllText(comments).Trim() : null,
                ["size"] = new FileInfo(file).Length
            };
        }

        private static void SendJson(HttpListenerResponse response, int status, JToken json)
        {
            byte[] body = System.Text.Encoding.UTF8.GetBytes(json.ToString());
            response.StatusCode = status;
            response.ContentType = "application/json";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        private static void SendError(HttpListenerResponse response, int status, string message)
        {
            SendJson(response, status, new JObject { ["message"] = message });
        }
    }
}
