// Stand-in for OneDrive behind Microsoft Graph: serves the signed-in user's app folder (approot) from a local folder on 127.0.0.1, with items by path, children, versions, delete, restore, upload and ranged content.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace GraphServer
{
    public class LocalGraphServer : IDisposable
    {
        private const string AppRoot = "/me/drive/special/approot";
        private const string VersionsFolder = ".versions";
        private readonly HttpListener listener = new HttpListener();
        private readonly object writeLock = new object();

        /// <summary>Serves folder on 127.0.0.1:port (0 picks a free port).</summary>
        public LocalGraphServer(string folder, int port)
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
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public string Root { get; }
        public int Port { get; }
        /// <summary>The Graph base URL to give the client (registry value GraphBaseUrl).</summary>
        public string BaseUrl => "http://127.0.0.1:" + Port + "/v1.0";

        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: GraphServer.exe <folder> <port>");
                Environment.Exit(1);
            }
            var server = new LocalGraphServer(args[0], int.Parse(args[1]));
            server.Start();
            Console.WriteLine("Serving {0} at {1}", server.Root, server.BaseUrl);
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
            var response = context.Response;
            try
            {
                string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
                if (path.StartsWith("/content/"))
                {
                    SendContent(context, Resolve(path.Substring("/content/".Length)));
                    return;
                }
                // Any non-empty Authorization header is accepted and the token is never checked,
                // unlike Graph, which answers 401 for a token it cannot validate.
                if (string.IsNullOrEmpty(context.Request.Headers["Authorization"]))
                {
                    SendError(response, 401, "InvalidAuthenticationToken", "Access token is empty.");
                    return;
                }
                int at = path.IndexOf(AppRoot, StringComparison.Ordinal);
                if (at < 0)
                {
                    SendError(response, 400, "invalidRequest", "Unsupported request " + path);
                    return;
                }
                // approot:/<item path>:<operation>
                string rest = path.Substring(at + AppRoot.Length), relative = string.Empty, operation = rest;
                if (rest.StartsWith(":"))
                {
                    int end = rest.LastIndexOf(':');
                    relative = Normalize(rest.Substring(1, end - 1));
                    operation = rest.Substring(end + 1);
                }
                string full = Resolve(relative);
                string method = context.Request.HttpMethod;
                lock (writeLock)
                {
                    // Answers 201 both for a new item and for one that replaces an existing file,
                    // where Graph answers 200 for a replacement.
                    if (method == "PUT" && operation == "/content")
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(full));
                        string temp = full + ".upload";
                        using (var file = File.Create(temp))
                            context.Request.InputStream.CopyTo(file);
                        if (File.Exists(full))
                            File.Move(full, VersionFile(relative, Versions(relative) + 1));
                        File.Move(temp, full);
                        SendJson(response, 201, Item(relative, full));
                        return;
                    }
                    if (!File.Exists(full) && !Directory.Exists(full))
                    {
                        SendError(response, 404, "itemNotFound", "The resource could not be found.");
                        return;
                    }
                    // Children come back in one response with no @odata.nextLink, however many
                    // there are, unlike Graph, which pages long listings.
                    if (method == "GET" && operation == string.Empty)
                        SendJson(response, 200, Item(relative, full));
                    else if (method == "GET" && operation == "/children" && Directory.Exists(full))
                        SendJson(response, 200, new JObject { ["value"] = new JArray(Directory.EnumerateFileSystemEntries(full)
                            .Where(e => relative.Length > 0 || Path.GetFileName(e) != VersionsFolder)
                            .Select(e => Item(Normalize(relative + "/" + Path.GetFileName(e)), e))) });
                    else if (method == "GET" && operation == "/versions" && File.Exists(full))
                        SendJson(response, 200, new JObject { ["value"] = VersionList(relative, full) });
                    else if (method == "DELETE" && operation == string.Empty)
                    {
                        // Deletes from disk at once, along with the item's stored versions, while
                        // OneDrive moves a deleted item to its recycle bin.
                        if (File.Exists(full)) File.Delete(full); else Directory.Delete(full, true);
                        if (Directory.Exists(VersionFolder(relative))) Directory.Delete(VersionFolder(relative), true);
                        response.StatusCode = 204;
                        response.Close();
                    }
                    else if (method == "POST" && operation.StartsWith("/versions/") && operation.EndsWith("/restoreVersion"))
                    {
                        string id = operation.Substring("/versions/".Length, operation.Length - "/versions/".Length - "/restoreVersion".Length);
                        int count = Versions(relative), number;
                        if (!int.TryParse(id.Split('.')[0], out number) || number < 1 || number > count + 1)
                        {
                            SendError(response, 404, "itemNotFound", "Version " + id + " not found.");
                            return;
                        }
                        if (number <= count)
                        {
                            File.Move(full, VersionFile(relative, count + 1));
                            File.Copy(VersionFile(relative, number), full);
                            File.SetLastWriteTimeUtc(full, DateTime.UtcNow);
                        }
                        response.StatusCode = 204;
                        response.Close();
                    }
                    else
                        SendError(response, 400, "invalidRequest", method + " " + operation + " is not supported here.");
                }
            }
            catch (ArgumentException ex)
            {
                try { SendError(response, 400, "invalidRequest", ex.Message); } catch { }
            }
            catch (Exception ex)
            {
                try { SendError(response, 500, "generalException", ex.Message); } catch { }
            }
        }

        /// <summary>Joins the path segments with single slashes, refusing ".." and the versions store.</summary>
        private static string Normalize(string relative)
        {
            var parts = relative.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Contains("..") || (parts.Length > 0 && parts[0] == VersionsFolder))
                throw new ArgumentException("Invalid path " + relative);
            return string.Join("/", parts);
        }

        private string Resolve(string relative)
        {
            return Path.Combine(Root, Normalize(relative).Replace('/', Path.DirectorySeparatorChar));
        }

        /// <summary>Older versions of an item are kept as .versions/path/1, 2, …; the item itself is the newest.</summary>
        private string VersionFolder(string relative)
        {
            return Path.Combine(Root, VersionsFolder, relative.Replace('/', Path.DirectorySeparatorChar));
        }

        private string VersionFile(string relative, int number)
        {
            Directory.CreateDirectory(VersionFolder(relative));
            return Path.Combine(VersionFolder(relative), number.ToString());
        }

        private int Versions(string relative)
        {
            return Directory.Exists(VersionFolder(relative)) ? Directory.GetFiles(VersionFolder(relative)).Length : 0;
        }

        private JArray VersionList(string relative, string full)
        {
            int count = Versions(relative);
            var list = new JArray();
            for (int number = count + 1; number >= 1; number--)
            {
                var info = new FileInfo(number > count ? full : VersionFile(relative, number));
                list.Add(new JObject { ["id"] = number + ".0", ["size"] = info.Length, ["lastModifiedDateTime"] = info.LastWriteTimeUtc.ToString("o") });
            }
            return list;
        }

        private JObject Item(string relative, string full)
        {
            // The id is the item's path under approot, not an opaque identifier as in Graph.
            var item = new JObject { ["id"] = relative, ["name"] = relative.Length == 0 ? "approot" : Path.GetFileName(full) };
            if (Directory.Exists(full))
            {
                item["lastModifiedDateTime"] = Directory.GetLastWriteTimeUtc(full).ToString("o");
                // The count includes every entry on disk, so at approot it counts the .versions
                // store that the children listing leaves out.
                item["folder"] = new JObject { ["childCount"] = Directory.EnumerateFileSystemEntries(full).Count() };
            }
            else
            {
                var info = new FileInfo(full);
                item["size"] = info.Length;
                item["lastModifiedDateTime"] = info.LastWriteTimeUtc.ToString("o");
                item["file"] = new JObject();
                item["@microsoft.graph.downloadUrl"] = "http://127.0.0.1:" + Port + "/content/" + string.Join("/", relative.Split('/').Select(Uri.EscapeDataString));
            }
            return item;
        }

        /// <summary>Answers a download URL, honouring a "bytes=from-to" Range header with 206.</summary>
        private static void SendContent(HttpListenerContext context, string full)
        {
            var response = context.Response;
            if (!File.Exists(full))
            {
                SendError(response, 404, "itemNotFound", "The resource could not be found.");
                return;
            }
            using (var file = File.OpenRead(full))
            {
                long from = 0, to = file.Length - 1;
                string range = context.Request.Headers["Range"];
                if (range != null && range.StartsWith("bytes="))
                {
                    // Only the bytes=from-to and bytes=from- forms are read; a suffix range such
                    // as bytes=-500 gives an empty first bound that long.Parse rejects, so Handle
                    // answers 500, where HTTP servers send the last 500 bytes.
                    string[] bounds = range.Substring(6).Split('-');
                    from = long.Parse(bounds[0]);
                    if (bounds[1].Length > 0) to = Math.Min(to, long.Parse(bounds[1]));
                    response.StatusCode = 206;
                    response.AddHeader("Content-Range", "bytes " + from + "-" + to + "/" + file.Length);
                }
                long length = Math.Max(0, to - from + 1);
                response.ContentLength64 = length;
                file.Seek(from, SeekOrigin.Begin);
                var buffer = new byte[81920];
                int read;
                while (length > 0 && (read = file.Read(buffer, 0, (int)Math.Min(buffer.Length, length))) > 0)
                {
                    response.OutputStream.Write(buffer, 0, read);
                    length -= read;
                }
            }
            response.Close();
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

        private static void SendError(HttpListenerResponse response, int status, string code, string message)
        {
            SendJson(response, status, new JObject { ["error"] = new JObject { ["code"] = code, ["message"] = message } });
        }
    }
}
