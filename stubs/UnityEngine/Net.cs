// Stand-in for the Unity engine's WWW and WWWForm: a real HTTP POST of the form fields through
// HttpClient (the standard proxy setting applies). The frame loop waits for a request before the next
// frame, so a reply arrives within one frame of simulated time.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
    }

    public sealed class WWW : IDisposable
    {
        readonly Task<(string text, string error)> request;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            request = Send(url, form);
            EngineLoop.Pending(this);
        }

        public string url { get; private set; }
        internal bool arrived;

        /// <summary>True from the frame after the request was sent: the frame loop waits for the reply then.</summary>
        public bool isDone { get { return arrived; } }
        public string error { get { Wait(); return request.Result.error; } }
        public string text { get { Wait(); return request.Result.text ?? string.Empty; } }

        internal void Wait() { request.Wait(); arrived = true; }

        static async Task<(string, string)> Send(string url, WWWForm form)
        {
            try
            {
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    HttpResponseMessage response = form == null
                        ? await client.GetAsync(url).ConfigureAwait(false)
                        : await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
                    string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) return (body, (int)response.StatusCode + " " + response.ReasonPhrase);
                    return (body, null);
                }
            }
            catch (Exception e)
            {
                return (string.Empty, e.GetBaseException().Message);
            }
        }

        public void Dispose() { }
    }
}
