/*
 * Provides async counterparts of the downloads. HTTP calls go through the client from
 * QuavedexHTTPClient.Instance, with a CancellationToken acting as the timeout, and throw when the
 * status is not a success code. FTP calls build a fresh FtpWebRequest and send it through
 * GetFTPResponseAsync, which aborts the request when the timer fires.
 * DownloadFTPDirectoryListingAsync splits the text from DownloadFTPDirectoryListingStringAsync
 * into one entry per line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net;

namespace SolteRa
{
    public static class WebDownloaderAsync
    {
        public static async Task<string> DownloadHTTPStringAsync(string url, int timeoutMS)
        {
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            // With zero or negative timeoutMS no cancellation is scheduled, so this method puts no
            // time limit on the call.
            if(timeoutMS > 0){
                cancellationTokenSource.CancelAfter(timeoutMS);
            }
            var httpClient = QuavedexHTTPClient.Instance;
            // GetAsync without a completion option buffers the whole body before it returns, so
            // the timeout also covers the body download and the later read comes from memory.
            var response = await httpClient.GetAsync(url, cancellationTokenSource.Token);
            if (!response.IsSuccessStatusCode)
            {
                throw new Exception("Invalid http response status code: " + response.StatusCode);
            }
            // ReadAsStringAsync decodes by the charset in the Content-Type header when one is
            // present.
            return await response.Content.ReadAsStringAsync();
        }
        public static async Task<Stream> DownloadHTTPStreamAsync(string url, int timeoutMS)
        {
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            if (timeoutMS > 0)
            {
                cancellationTokenSource.CancelAfter(timeoutMS);
            }
            var httpClient = QuavedexHTTPClient.Instance;
            var response = await httpClient.GetAsync(url, cancellationTokenSource.Token);
            if (!response.IsSuccessStatusCode)
            {
                throw new Exception("Invalid http response status code: " + response.StatusCode);
            }
            // The returned stream reads the content that GetAsync already buffered, so reading it
            // no longer waits on the network.
            return await response.Content.ReadAsStreamAsync();
        }
        public static async Task DownloadHTTPFileAsync(string url, string filename, int timeoutMS)
        {
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            if (timeoutMS > 0)
            {
                cancellationTokenSource.CancelAfter(timeoutMS);
            }
            var httpClient = QuavedexHTTPClient.Instance;
            var response = await httpClient.GetAsync(url, cancellationTokenSource.Token);
            if (!response.IsSuccessStatusCode)
            {
                throw new Exception("Invalid http response status code: " + response.StatusCode);
            }
            // File.Create overwrites an existing file. If the copy throws, the file is left partly
            // written.
            using (var fileOutputStream = File.Create(filename))
            {
                await response.Content.CopyToAsync(fileOutputStream);
            }
        }
        public static async Task<string> DownloadFTPStringAsync(string url, int timeoutMS)
        {
            FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(url);
            ftpWebRequest.Proxy = null;
            ftpWebRequest.Timeout = timeoutMS;
            var resp = await GetFTPResponseAsync(ftpWebRequest, timeoutMS);
            using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
            {
                return await reader.ReadToEndAsync();
            }
        }
        public static async Task<Stream> DownloadFTPStreamAsync(string url, int timeoutMS)
        {
            FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(url);
            ftpWebRequest.Proxy = null;
            ftpWebRequest.Timeout = timeoutMS;
            var resp = await GetFTPResponseAsync(ftpWebRequest, timeoutMS);
            // The caller owns the stream; closing it releases the FTP response, which is not
            // disposed here.
            return resp.GetResponseStream();
        }
        public static async Task DownloadFTPFileAsync(string url, string filename, int timeoutMS)
        {
            FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(url);
            ftpWebRequest.Proxy = null;
            ftpWebRequest.Timeout = timeoutMS;
            // The response is awaited first, so a failed or timed-out request creates no file.
            using (var resp = await GetFTPResponseAsync(ftpWebRequest, timeoutMS))
            using (FileStream respWriter = File.Create(filename))
            using (Stream respStream = resp.GetResponseStream())
            {
                await respStream.CopyToAsync(respWriter);
            }
        }
        /// <summary>
        /// FtpWebRequest.Timeout holds only for synchronous calls, so the request is aborted when
        /// the response has not come within timeoutMS (-1 waits without end).
        /// </summary>
        private static async Task<WebResponse> GetFTPResponseAsync(FtpWebRequest ftpWebRequest, int timeoutMS)
        {
            // A timeoutMS below -1 makes this constructor throw ArgumentOutOfRangeException before
            // the request starts.
            using (CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(timeoutMS))
            using (cancellationTokenSource.Token.Register(ftpWebRequest.Abort))
            {
                return await ftpWebRequest.GetResponseAsync();
            }
        }
        public static async Task<string> DownloadFTPDirectoryListingStringAsync(string url, int timeoutMS, bool useListDetails = false)
        {
            FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(url);
            if (useListDetails)
            {
                ftpWebRequest.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
            }
            else
            {
                ftpWebRequest.Method = WebRequestMethods.Ftp.ListDirectory;
            }
            ftpWebRequest.Credentials = new NetworkCredential();
            ftpWebRequest.Proxy = null;
            ftpWebRequest.Timeout = timeoutMS;
            var resp = await GetFTPResponseAsync(ftpWebRequest, timeoutMS);
            using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
            {
                return await reader.ReadToEndAsync();
            }
        }
        public static async Task<List<string>> DownloadFTPDirectoryListingAsync(string url, int timeoutMS, bool useListDetails = false)
        {
            var list = await DownloadFTPDirectoryListingStringAsync(url, timeoutMS, useListDetails);
            // Splitting on CRLF, CR and LF and dropping empty entries turns "a\r\nb\n\nc" into
            // ["a","b","c"]. "\r\n" is listed first so that a CRLF pair matches as one break, and
            // an empty listing gives an empty list.
            return list.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }
    }
}
