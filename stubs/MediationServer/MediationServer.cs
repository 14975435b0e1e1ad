// Stand-in for the ad-mediation server the SDK talks to: an HttpListener on
// http://127.0.0.1:{port}/ answering on a background thread. A request body is the SDK's
// compressed JSON (Base64 of GZip of UTF-8). POST /3 is an RTB request (sceneID, adType): it is
// answered with the ad network order for that placeholder and ad type from rtb.json beside the
// program (MediationServer/rtb.json), or {"message":"no sequence"}. POST /2 is a stats post: it is
// printed and answered {"message":"completed"}. Each request prints one line, before its answer:
// "[MediationServer] /3 sceneID=<s> adType=<t>: <adIDs, comma separated> | no sequence",
// "[MediationServer] /2 stats <json>", "[MediationServer] <path>: <error>".
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace UnityStandIn
{
    public static class MediationServer
    {
        static readonly Dictionary<int, HttpListener> listeners = new Dictionary<int, HttpListener>();

        // Starts serving on the port; a port already served in this process is left as it is.
        public static void Start(int port)
        {
            lock (listeners)
            {
                if (listeners.ContainsKey(port))
                {
                    return;
                }
                HttpListener listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                listeners[port] = listener;
                Thread thread = new Thread(() => Serve(listener));
                thread.IsBackground = true;
                thread.Name = "MediationServer:" + port;
                thread.Start();
            }
        }

        static void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Engine.Print("[MediationServer] " + context.Request.Url.AbsolutePath + ": " + e.GetType().Name + ": " + e.Message);
                    context.Response.Abort();
                }
            }
        }

        static void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            if (context.Request.HttpMethod != "POST")
            {
                Reply(context, 405, path + ": " + context.Request.HttpMethod + " not allowed", Message("method not allowed"));
                return;
            }
            if (path != "/3" && path != "/2")
            {
                Reply(context, 404, path + ": not found", Message("not found"));
                return;
            }
            JsonObject request;
            try
            {
                request = JsonNode.Parse(Decompress(ReadBody(context.Request))) as JsonObject;
            }
            catch (Exception e) when (e is FormatException || e is InvalidDataException || e is JsonException)
            {
                request = null;
            }
            if (request == null)
            {
                Reply(context, 400, path + ": bad request (not compressed JSON)", Message("bad request"));
                return;
            }
            if (path == "/2")
            {
                Reply(context, 200, "/2 stats " + request.ToJsonString(), Message("completed"));
                return;
            }
            int? sceneId = Int(request["sceneID"]);
            int? adType = Int(request["adType"]);
            if (sceneId == null || adType == null)
            {
                Reply(context, 400, "/3: bad request (no sceneID or adType)", Message("bad request"));
                return;
            }
            string line = "/3 sceneID=" + sceneId + " adType=" + adType + ": ";
            int[] adIds = Sequence(sceneId.Value, adType.Value);
            if (adIds == null)
            {
                Reply(context, 200, line + "no sequence", Message("no sequence"));
                return;
            }
            JsonObject sequence = new JsonObject
            {
                ["interstitialAndVideo"] = AdList(adType == 1 ? adIds : new int[0]),
                ["rewardedVideo"] = AdList(adType == 2 ? adIds : new int[0])
            };
            JsonObject response = new JsonObject
            {
                ["message"] = "completed",
                ["sessionToken"] = Guid.NewGuid().ToString(),
                ["sequences"] = new JsonArray(sequence)
            };
            Reply(context, 200, line + string.Join(", ", adIds), response);
        }

        static string ReadBody(HttpListenerRequest request)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        // The SDK's CompressJson undone: Base64, then GZip, then UTF-8.
        static string Decompress(string body)
        {
            using (GZipStream gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(body.Trim())), CompressionMode.Decompress))
            using (StreamReader reader = new StreamReader(gzip, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        static int? Int(JsonNode node)
        {
            int value;
            if (node is JsonValue v && (v.TryGetValue(out value) || (v.TryGetValue(out string s) && int.TryParse(s, out value))))
            {
                return value;
            }
            return null;
        }

        // The adIDs rtb.json lists for the sceneID and adType, or null if it lists none.
        static int[] Sequence(int sceneId, int adType)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "MediationServer", "rtb.json");
            JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            JsonNode table = JsonNode.Parse(File.ReadAllText(file), null, options);
            JsonArray list = table?[sceneId.ToString()]?[adType.ToString()] as JsonArray;
            if (list == null || list.Count == 0)
            {
                return null;
            }
            return list.Select(n => n.GetValue<int>()).ToArray();
        }

        static JsonArray AdList(int[] adIds)
        {
            JsonArray list = new JsonArray();
            foreach (int id in adIds)
            {
                list.Add(new JsonObject { ["adID"] = id });
            }
            return list;
        }

        static JsonObject Message(string message)
        {
            return new JsonObject { ["message"] = message };
        }

        // Prints the request's line, then sends the answer as plain JSON.
        static void Reply(HttpListenerContext context, int status, string line, JsonObject body)
        {
            Engine.Print("[MediationServer] " + line);
            byte[] bytes = Encoding.UTF8.GetBytes(body.ToJsonString());
            HttpListenerResponse response = context.Response;
            response.StatusCode = status;
            response.ContentType = "application/json; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.OutputStream.Close();
        }
    }
}
