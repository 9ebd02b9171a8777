// Stand-in for UnityEngine.WWW (engine): an http(s) GET through HttpClient, or a file:// read. The
// request is answered when the object is made, so a coroutine waiting on it resumes the next frame
// with the data or the error.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        public string url { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public bool isDone { get { return true; } }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

        /// <summary>The answer read as an asset bundle, whose main asset is the view it holds.</summary>
        public AssetBundle assetBundle { get { return bytes == null ? null : new AssetBundle(text); } }

        public WWW(string url)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("file://"))
                {
                    bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                    return;
                }
                using (HttpResponseMessage response = s_client.Send(new HttpRequestMessage(HttpMethod.Get, url)))
                {
                    bytes = response.Content.ReadAsByteArrayAsync().Result;
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
        }

        public void Dispose()
        {
        }
    }
}
