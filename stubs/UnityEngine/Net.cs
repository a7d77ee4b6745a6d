// Stand-in for Unity's WWW download and the network reachability settings (real downloads over HttpClient or from files).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum iPhoneNetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaWiFiNetwork = 2 }

    public static class iPhoneSettings
    {
        public static iPhoneNetworkReachability internetReachability => Host.Setting("GAME_INTERNET", "wifi") switch
        {
            "none" => iPhoneNetworkReachability.NotReachable,
            "carrier" => iPhoneNetworkReachability.ReachableViaCarrierDataNetwork,
            _ => iPhoneNetworkReachability.ReachableViaWiFiNetwork,
        };
    }

    public sealed class WWW
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;
        readonly Task task;
        byte[] data = new byte[0];
        string failure;

        public WWW(string url)
        {
            this.url = url;
            task = Task.Run(Download);
        }

        public string url { get; }
        // The frame waits (up to 10 s) for the download, so the frame it completes in does not depend on the machine.
        public bool isDone => done || (task.Wait(10000) && done);
        public bool keepWaiting => !isDone;
        public string error => done ? failure : null;
        public byte[] bytes => done ? data : new byte[0];
        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        async Task Download()
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile)
                {
                    if (!File.Exists(uri.LocalPath)) failure = "Couldn't open file " + uri.LocalPath;
                    else data = File.ReadAllBytes(uri.LocalPath);
                }
                else if (uri.Scheme == "http" || uri.Scheme == "https")
                {
                    using var response = await client.GetAsync(uri);
                    if (response.IsSuccessStatusCode) data = await response.Content.ReadAsByteArrayAsync();
                    else failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                else failure = "Unsupported URL: " + url;
            }
            catch (Exception ex)
            {
                failure = ex.Message;
            }
            done = true;
        }
    }
}
