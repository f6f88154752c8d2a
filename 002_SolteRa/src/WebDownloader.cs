/*
 * Fetches a URL synchronously over HTTP or FTP and returns the body as text or as an open stream,
 * or writes it to a file. An FTP variant returns a directory listing. Each method builds its own
 * request, turns off proxy use and sets the timeout before the blocking GetResponse. GetResponse
 * throws a WebException on failure, on timeout or, for HTTP, on an error status. No state is kept
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace SolteRa
{
    public static class WebDownloader
    {
        public static string DownloadHTTPString(string url, int timeoutMS)
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            // A null Proxy makes the request connect directly and ignore the system's default
            // proxy settings.
            httpWebRequest.Proxy = null;
            // Timeout is in milliseconds and limits GetResponse; -1 waits without end, and any
            // other negative value throws.
            httpWebRequest.Timeout = timeoutMS;
            // The response is released when the reader is closed, also when the read throws.
            using (StreamReader reader = new StreamReader(httpWebRequest.GetResponse().GetResponseStream()))
            {
                // A StreamReader built this way detects a byte order mark and otherwise decodes as
                // UTF-8, not by the response's charset header.
                return reader.ReadToEnd();
            }
        }
        public static Stream DownloadHTTPStream(string url, int timeoutMS)
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            httpWebRequest.Proxy = null;
            httpWebRequest.Timeout = timeoutMS;
            // The caller owns the returned stream and must close it; the response is not disposed
            // here, and closing the stream releases the connection.
            return httpWebRequest.GetResponse().GetResponseStream();
        }
        public static void DownloadHTTPFile(string url, string filename, int timeoutMS)
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            httpWebRequest.Proxy = null;
            httpWebRequest.Timeout = timeoutMS;
            // The response is opened before File.Create, so a failed request leaves no file; an
            // existing file is overwritten only once the response has arrived.
            using (var resp = httpWebRequest.GetResponse())
            using (FileStream fileOutputStream = File.Create(filename))
            using (Stream respStream = resp.GetResponseStream())
            {
                respStream.CopyTo(fileOutputStream);
            }
        }
        public static String DownloadFTPString(string url, int timeoutMS)
        {
            // With no Method set, FtpWebRequest defaults to downloading the file named by the URL.
            FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(url);
            ftpWebRequest.Proxy = null;
            ftpWebRequest.Timeout = timeoutMS;
            using (StreamReader reader = new StreamReader(ftpWebRequest.GetResponse().GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }
        public static void DownloadFTPFile(string url, string filename, int timeoutMS)
        {
            FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(url);
            ftpWebRequest.Proxy = null;
            ftpWebRequest.Timeout = timeoutMS;
            using (var resp = ftpWebRequest.GetResponse())
            using (FileStream respWriter = File.Create(filename))
            using (Stream respStream = resp.GetResponseStream())
            {
                respStream.CopyTo(respWriter);
            }
        }
        public static String DownloadFTPDirectoryListingString(string url, int timeoutMS, bool useListDetails = false)
        {
            FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(url);
            // ListDirectoryDetails returns the server's own line format with extra fields such as
            // sizes; ListDirectory returns names only.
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
            using (StreamReader reader = new StreamReader(ftpWebRequest.GetResponse().GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
