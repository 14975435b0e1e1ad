// Stand-in for the ad-mediation server the SDK talks to: an HttpListener on
// http://127.0.0.1:{port}/ answering on a background thread. A request body is the SDK's
// compressed JSON (Base64 of GZip of UTF-8). POST /3 is an RTB request (sceneID, adType): it is
// answered with the ad network order for that placeholder and ad type from rtb.json beside the
// program (MediationServer/rtb.json), or {"message":"no sequence"}. POST /2 is a stats post: it is
// printed and answered {"message":"completed"}. Each request prints one line before its answer.
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace UnityStandIn
{
    public static class MediationServer
    {
        static HttpListener listener;

        // Starts serving on the port, once a process.
        public static void Start(int port)
        {
            if (listener != null)
            {
                return;
            }
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        static void Serve()
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string path = context.Request.Url.AbsolutePath;
                try
                {
                    Reply(context, Answer(path, JsonNode.Parse(Decompress(context.Request.InputStream))));
                }
                catch (Exception e)
                {
                    Engine.Print("[MediationServer] " + path + ": " + e.Message);
                    context.Response.StatusCode = 400;
                    context.Response.Close();
                }
            }
        }

        static JsonObject Answer(string path, JsonNode request)
        {
            if (path == "/2")
            {
                Engine.Print("[MediationServer] /2 stats " + request.ToJsonString());
                return Message("completed");
            }
            int sceneId = (int)request["sceneID"], adType = (int)request["adType"];
            string line = "[MediationServer] /3 sceneID=" + sceneId + " adType=" + adType + ": ";
            JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip };
            JsonNode table = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "MediationServer", "rtb.json")), null, options);
            JsonArray adIds = table[sceneId.ToString()]?[adType.ToString()] as JsonArray;
            if (adIds == null)
            {
                Engine.Print(line + "no sequence");
                return Message("no sequence");
            }
            JsonArray list = new JsonArray();
            foreach (JsonNode id in adIds)
            {
                list.Add(new JsonObject { ["adID"] = (int)id });
            }
            Engine.Print(line + adIds.ToJsonString());
            JsonObject response = Message("completed");
            response["sessionToken"] = Guid.NewGuid().ToString();
            response["sequences"] = new JsonArray(new JsonObject
            {
                ["interstitialAndVideo"] = adType == 1 ? list : new JsonArray(),
                ["rewardedVideo"] = adType == 2 ? list : new JsonArray()
            });
            return response;
        }

        // The SDK's CompressJson undone: Base64, then GZip, then UTF-8.
        static string Decompress(Stream body)
        {
            string text = new StreamReader(body, Encoding.UTF8).ReadToEnd();
            using (GZipStream gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(text)), CompressionMode.Decompress))
            {
                return new StreamReader(gzip, Encoding.UTF8).ReadToEnd();
            }
        }

        static JsonObject Message(string message)
        {
            return new JsonObject { ["message"] = message };
        }

        static void Reply(HttpListenerContext context, JsonObject body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body.ToJsonString());
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
