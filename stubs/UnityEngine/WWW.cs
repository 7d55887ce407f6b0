// Stand-in for Unity's WWW and Ping (UnityEngine): a WWW fetches an http(s) address with HttpClient,
// or reads a file path or file:// address from disk, in the background; a Ping sends one echo
// request through System.Net.NetworkInformation in the background.
using System;
using System.IO;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Http = new HttpClient();
        readonly Task<byte[]> m_Task;

        public WWW(string url)
        {
            this.url = url;
            m_Task = Task.Run(() => url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)
                ? s_Http.GetByteArrayAsync(url)
                : File.ReadAllBytesAsync(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url));
        }

        public string url { get; }
        public bool isDone => m_Task.IsCompleted;
        public override bool keepWaiting => !isDone;
        /// <summary>Null while loading and on success.</summary>
        public string error => m_Task.IsFaulted ? m_Task.Exception.GetBaseException().Message : null;
        public byte[] bytes => m_Task.IsCompletedSuccessfully ? m_Task.Result : new byte[0];
        public string text => new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true).ReadToEnd();
        public void Dispose() { }
    }

    public sealed class Ping
    {
        readonly Task<PingReply> m_Task;

        public Ping(string address)
        {
            ip = address;
            m_Task = Task.Run(async () =>
            {
                using (var ping = new System.Net.NetworkInformation.Ping()) return await ping.SendPingAsync(address, 1000);
            });
        }

        public string ip { get; }
        public bool isDone => m_Task.IsCompleted;
        /// <summary>The round trip in milliseconds; -1 until an answer comes, or when none does.</summary>
        public int time => m_Task.IsCompletedSuccessfully && m_Task.Result.Status == IPStatus.Success ? (int)m_Task.Result.RoundtripTime : -1;
    }
}
