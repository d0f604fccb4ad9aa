// Stand-in for the remote cloud data service: listens on loopback, keeps what it is sent in
// memory and serves it back, printing one line for each request. It answers by path alone, so
// requests that reach it as a proxy (absolute URIs) are served the same way.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace SynotoServer
{
    public partial class Server
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _accessCode, _user, _password, _apiKey;

        /// <summary>CSV API rows by "tenant/tableId".</summary>
        public Dictionary<string, List<string>> Tables { get; private set; }

        /// <summary>JSON API bodies by path ("version/tenant/resource[.ext]").</summary>
        public Dictionary<string, StoredBody> Bodies { get; private set; }

        /// <summary>DataLake records by "kind/tenant/resource".</summary>
        public Dictionary<string, List<Dictionary<string, object>>> Records { get; private set; }

        /// <summary>The line printed for each request served, in order.</summary>
        public List<string> Requests { get; private set; }

        public string Prefix { get; private set; }

        public Server(int port, string accessCode, string user, string password, string apiKey)
        {
            _accessCode = accessCode;
            _user = user;
            _password = password;
            _apiKey = apiKey;
            Tables = new Dictionary<string, List<string>>();
            Bodies = new Dictionary<string, StoredBody>();
            Records = new Dictionary<string, List<Dictionary<string, object>>>();
            Requests = new List<string>();
            Prefix = string.Format("http://127.0.0.1:{0}/", port);
            // Mono's HttpListener refuses a request whose host differs from a named prefix host,
            // as a proxied request's does, so the listener takes any host on this port.
            _listener.Prefixes.Add(string.Format("http://*:{0}/", port));
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return; // the listener was closed
                }
                Handle(context);
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            byte[] body;
            using (var memory = new MemoryStream())
            {
                request.InputStream.CopyTo(memory);
                body = memory.ToArray();
            }
            string[] segments = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            Reply reply;
            try
            {
                if (segments[0] == "csv")
                    reply = HandleCsv(request, segments, body);
                else if (segments[0] == "api")
                    reply = HandleDataLake(request, segments, body);
                else
                    reply = HandleJson(request, segments, body);
            }
            catch (Exception ex)
            {
                // A body or query that cannot be read (bad JSON, a bad number, a bad $filter)
                reply = new Reply(400, ex.Message);
            }
            string line = string.Format("{0} {1} {2}{3}", request.HttpMethod, Uri.UnescapeDataString(request.Url.PathAndQuery), reply.Status, reply.Note);
            Requests.Add(line);
            Console.WriteLine(line);
            var response = context.Response;
            response.StatusCode = reply.Status;
            if (reply.Body != null)
            {
                response.ContentType = reply.ContentType;
                response.ContentLength64 = reply.Body.Length;
                response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
            }
            response.Close();
        }

        // CSV API: POST /csv/{version}/{tenant}/tables/{tableId}
        private Reply HandleCsv(HttpListenerRequest request, string[] segments, byte[] body)
        {
            if (segments.Length != 5 || segments[3] != "tables" || request.HttpMethod != "POST")
                return new Reply(404, "no such CSV resource");
            if (request.Headers["uid"] != _user || request.Headers["userPassword"] != _password)
                return new Reply(401, "uid or userPassword refused");
            if (request.Headers["receive_data_length"] != body.Length.ToString())
                return new Reply(400, "receive_data_length does not match the body");
            var lines = Encoding.UTF8.GetString(body).Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToList();
            if (request.Headers["format_check_flg"] == "true" && lines.Any(l => l.Split(',').Length != lines[0].Split(',').Length))
                return new Reply(400, "rows differ in their number of fields");
            if (request.Headers["receive_data_with_header"] == "true")
                lines.RemoveAt(0);
            string key = segments[2] + "/" + segments[4];
            if (!Tables.ContainsKey(key))
                Tables[key] = new List<string>();
            Tables[key].AddRange(lines);
            return new Reply(200, null);
        }

        // JSON API: /{version}/{tenant}/{resource...}
        private Reply HandleJson(HttpListenerRequest request, string[] segments, byte[] body)
        {
            if (segments.Length < 3)
                return new Reply(404, "no such resource");
            if (request.Headers["Authorization"] != "Bearer " + _accessCode)
                return new Reply(401, "access code refused");
            string path = string.Join("/", segments);
            switch (request.HttpMethod)
            {
                case "PUT":
                case "POST":
                    string skip = request.QueryString["$skip"];
                    if (path.EndsWith(".csv") && skip != null)
                    {
                        var lines = Encoding.UTF8.GetString(body).Split('\n');
                        body = Encoding.UTF8.GetBytes(string.Join("\n", lines.Skip(int.Parse(skip))));
                    }
                    Bodies[path] = new StoredBody(request.ContentType, body);
                    return new Reply(200, null);
                case "GET":
                    StoredBody stored;
                    if (!Bodies.TryGetValue(path, out stored))
                        return new Reply(404, "nothing kept under " + path);
                    return new Reply(200, stored.Content, stored.ContentType);
                case "DELETE":
                    return Bodies.Remove(path) ? new Reply(200, null) : new Reply(404, "nothing kept under " + path);
            }
            return new Reply(405, "method not allowed");
        }
    }

    public class StoredBody
    {
        public StoredBody(string contentType, byte[] content)
        {
            ContentType = contentType;
            Content = content;
        }

        public string ContentType { get; private set; }
        public byte[] Content { get; private set; }

        public string Text { get { return Encoding.UTF8.GetString(Content); } }
    }

    internal class Reply
    {
        public Reply(int status, string text, string contentType = "text/plain; charset=utf-8")
            : this(status, text == null ? null : Encoding.UTF8.GetBytes(text), contentType)
        {
        }

        public Reply(int status, byte[] body, string contentType)
        {
            Status = status;
            Body = body;
            ContentType = contentType;
        }

        public int Status { get; private set; }
        public byte[] Body { get; private set; }
        public string ContentType { get; private set; }
        public string Note { get; set; }
    }
}
