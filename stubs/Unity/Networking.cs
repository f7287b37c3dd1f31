// Stand-in for UnityEngine.Networking: web requests made for real through .NET's HttpClient.
// A coroutine that yields SendWebRequest() resumes on the first frame after the answer is in.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly HttpRequestMessage message;
        Task sending;
        public DownloadHandler downloadHandler = new DownloadHandler();
        /// <summary>Seconds; 0 waits as long as the answer takes.</summary>
        public int timeout;
        /// <summary>
        /// This stub never reads useHttpContinue; in Unity it decides whether the request carries
        /// an Expect: 100-Continue header.
        /// </summary>
        public bool useHttpContinue = true;
        public bool isDone, isHttpError, isNetworkError;
        public string error;

        UnityWebRequest(HttpMethod method, string url, HttpContent content = null)
        {
            message = new HttpRequestMessage(method, url) { Content = content };
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(HttpMethod.Get, uri);

        public static UnityWebRequest Post(string uri, WWWForm formData) =>
            new UnityWebRequest(HttpMethod.Post, uri, new FormUrlEncodedContent(formData.fields));

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            sending = Send();
            return new UnityWebRequestAsyncOperation(this);
        }

        async Task Send()
        {
            try
            {
                using var cancel = timeout > 0 ? new CancellationTokenSource(timeout * 1000) : new CancellationTokenSource();
                using HttpResponseMessage response = await client.SendAsync(message, cancel.Token);
                downloadHandler.data = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode)
                {
                    isHttpError = true;
                    error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
            {
                isNetworkError = true;
                error = e.Message;
            }
            isDone = true;
        }

        internal void Wait() => sending.Wait();

        public void Dispose() => message.Dispose();
    }

    public class UnityWebRequestAsyncOperation
    {
        readonly UnityWebRequest request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            this.request = request;
        }

        /// <summary>Holds the frame until the answer is in, so that frames are not counted against the network.</summary>
        internal bool Wait()
        {
            request.Wait();
            return true;
        }
    }

    public class DownloadHandler
    {
        public byte[] data;
        public string text => data == null ? "" : Encoding.UTF8.GetString(data);
    }

    public static class DownloadHandlerTexture
    {
        public static Texture2D GetContent(UnityWebRequest www) => new Texture2D(www.downloadHandler.data);
    }

    public static class UnityWebRequestTexture
    {
        /// <summary>
        /// This stub returns a plain Get whose downloadHandler only keeps bytes, unlike Unity,
        /// where GetTexture attaches a DownloadHandlerTexture.
        /// </summary>
        public static UnityWebRequest GetTexture(string uri) => UnityWebRequest.Get(uri);
    }
}
