using System.Net.Http;
using System.Windows.Forms;

namespace SolteRa
{
    // MSDN AT https://msdn.microsoft.com/en-us/library/system.net.http.httpclient(v=vs.110).aspx
    // Important!!!! →  HttpClient is intended to be instantiated once and re-used throughout the life of an application. 
    // Instantiating an HttpClient class for every request will exhaust the number of sockets available under heavy loads.
    public sealed class QuavedexHTTPClient
    {
        private static HttpClientHandler httpHandler;
        private static readonly HttpClient httpClient;
        /// <summary>
        /// The static constructor runs once, so every caller shares this one client and its handler
        /// for the life of the application.
        /// </summary>
        static QuavedexHTTPClient()
        {
            // Requests go out directly; no system proxy is consulted.
            httpHandler = new HttpClientHandler() { Proxy = null, UseProxy = false };                
            httpClient = new HttpClient(httpHandler, disposeHandler: true);
            httpClient.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (Windows NT 10.0; WOW64; rv:77.0) Gecko/20100101 Firefox/77.0");
        }
        /// <summary>
        /// Private so that Instance is the only way to reach the client.
        /// </summary>
        private QuavedexHTTPClient()
        {
        }
        public static HttpClient Instance
        {
            get
            {
                return httpClient;
            }
        }
    }
}
