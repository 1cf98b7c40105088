// Stand-in for UnityEngine.WWW: a real HTTP GET, sent to a loopback server named by a setting.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public const string RedirectVariable = "GAME_NET_REDIRECT";
        public const string DefaultRedirect = "127.0.0.1:8765";

        private static readonly HttpClient _client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(5) };
        private readonly Task _request;
        private byte[] _bytes = new byte[0];
        private string _error;
        private readonly int _frame;

        public WWW(string url)
        {
            // Answered on the next frame, so the simulated clock's time-outs do not race the loopback server.
            _request = Get(url);
            _request.Wait();
            _frame = Time.frameCount;
        }

        public bool isDone { get { return Time.frameCount > _frame; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return isDone ? _error : null; } }
        public byte[] bytes { get { return isDone ? _bytes : new byte[0]; } }

        // A new texture on every call, as in Unity; data that is not a PNG gives a blank 8x8 texture.
        public Texture2D texture
        {
            get
            {
                var result = new Texture2D(2, 2);
                if (!result.LoadImage(bytes)) result = new Texture2D(8, 8);
                return result;
            }
        }

        // Keeps the path and query; scheme and host become http://GAME_NET_REDIRECT (default 127.0.0.1:8765).
        public static string Redirect(string url)
        {
            string target = Environment.GetEnvironmentVariable(RedirectVariable);
            if (string.IsNullOrEmpty(target)) target = DefaultRedirect;
            return "http://" + target + new Uri(url).PathAndQuery;
        }

        private async Task Get(string address)
        {
            try
            {
                using (HttpResponseMessage response = await _client.GetAsync(Redirect(address)).ConfigureAwait(false))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        return;
                    }
                    _bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                }
            }
            catch (TaskCanceledException)
            {
                _error = "Request timeout";
            }
            catch (Exception e) when (e is HttpRequestException || e is UriFormatException || e is ArgumentException)
            {
                _error = e.Message;
            }
        }

        public void Dispose()
        {
        }
    }
}
