// Stand-in for the Unity engine (UnityEngine.WWW, UnityEngine.Networking): WWW makes a real HTTP
// request, a POST when data is given, and is done before its constructor returns.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public string text { get; private set; } = "";
        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            // Unity's WWW instead finishes over later frames, so callers here never see isDone
            // false.
            Networking.UnityWebRequest.Send(this, url, postData, headers);
        }

        internal void Done(string text, string error, IEnumerable<KeyValuePair<string, IEnumerable<string>>> headers)
        {
            this.text = text ?? "";
            this.error = error;
            foreach (var header in headers)
            {
                responseHeaders[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
            }
            isDone = true;
        }

        public void Dispose()
        {
        }
    }
}

namespace UnityEngine.Networking
{
    public static class UnityWebRequest
    {
        /// <summary>
        /// Requests here give up after three seconds, which Unity's WWW does not impose.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };

        internal static void Send(WWW www, string url, byte[] postData, Dictionary<string, string> headers)
        {
            HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
            }
            if (headers != null)
            {
                foreach (var header in headers)
                {
                    if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    {
                        request.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
            }
            try
            {
                using (HttpResponseMessage response = client.Send(request))
                {
                    string body = response.Content.ReadAsStringAsync().Result;
                    List<KeyValuePair<string, IEnumerable<string>>> all = new List<KeyValuePair<string, IEnumerable<string>>>(response.Headers);
                    all.AddRange(response.Content.Headers);
                    www.Done(body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase, all);
                }
            }
            catch (Exception e)
            {
                www.Done("", e.Message, new KeyValuePair<string, IEnumerable<string>>[0]);
            }
        }
    }
}
