// Stands in for Unity's WWW: downloads http(s) from this machine only with HttpClient, or reads file:// URLs and plain paths from disk.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<byte[]> load;

        public WWW(string url) => load = Load(url);

        static Task<byte[]> Load(string url)
        {
            try
            {
                if (string.IsNullOrEmpty(url)) throw new ArgumentException("empty URL");
                if (url.StartsWith("http://") || url.StartsWith("https://"))
                {
                    // Unity's WWW reaches any host; here any http(s) URL off this machine fails
                    // the load with this message.
                    if (!new Uri(url).IsLoopback) throw new InvalidOperationException("only this machine can be reached: " + url);
                    return client.GetByteArrayAsync(url);
                }
                string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
                return Task.FromResult(File.ReadAllBytes(path));
            }
            catch (Exception e)
            {
                return Task.FromException<byte[]>(e);
            }
        }

        public bool isDone => load.IsCompleted;
        public override bool keepWaiting => !isDone;
        public byte[] bytes => load.IsCompletedSuccessfully ? load.Result : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);

        public string error =>
            load.IsFaulted ? load.Exception.InnerException.Message : load.IsCanceled ? "canceled" : null;

        // No decoding: the texture keeps the downloaded bytes.
        public void LoadImageIntoTexture(Texture2D tex) => tex.imageBytes = bytes;
    }
}
