using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace SolteRa
{
    /// <summary>
    /// Blocking versions built on WebRequest. Unlike the async HTTP methods, these use
    /// HttpWebRequest, which throws WebException on error statuses.
    /// </summary>
    public static class WebDownloader
    {
        public static string DownloadHTTPString(string url, int timeoutMS)
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            // Null turns off any proxy, so requests go straight to the host.
            httpWebRequest.Proxy = null;
            // In milliseconds; it covers getting the response but not the later reads from the
            // stream.
            httpWebRequest.Timeout = timeoutMS;
            // The response is released only when the reader is closed. An exception here leaves it
            // open.
            StreamReader reader = new StreamReader(httpWebRequest.GetResponse().GetResponseStream());
            String ret = reader.ReadToEnd();
            reader.Close();
            return ret;
        }
        public static Stream DownloadHTTPStream(string url, int timeoutMS)
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            httpWebRequest.Proxy = null;
            httpWebRequest.Timeout = timeoutMS;
            // The caller must close the returned stream, or the connection stays in use.
            return httpWebRequest.GetResponse().GetResponseStream();
        }
        public static void DownloadHTTPFile(string url, string filename, int timeoutMS)
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            httpWebRequest.Proxy = null;
            httpWebRequest.Timeout = timeoutMS;
            var resp = httpWebRequest.GetResponse();
            // An existing file is overwritten, and a failed copy leaves a partial file.
            FileStream fileOutputStream = File.Create(filename);
            Stream respStream = resp.GetResponseStream();
            respStream.CopyTo(fileOutputStream);
            fileOutputStream.Close();
            respStream.Close();
        }
        public static String DownloadFTPString(string url, int timeoutMS)
        {
            FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(url);
            ftpWebRequest.Proxy = null;
            ftpWebRequest.Timeout = timeoutMS;
            StreamReader reader = new StreamReader(ftpWebRequest.GetResponse().GetResponseStream());
            String ret = reader.ReadToEnd();
            reader.Close();
            return ret;
        }
        public static void DownloadFTPFile(string url, string filename, int timeoutMS)
        {
            FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(url);
            ftpWebRequest.Proxy = null;
            ftpWebRequest.Timeout = timeoutMS;
            var resp = ftpWebRequest.GetResponse();
            FileStream respWriter = File.Create(filename);
            Stream respStream = resp.GetResponseStream();
            respStream.CopyTo(respWriter);
            respWriter.Close();
            respStream.Close();
        }
        public static String DownloadFTPDirectoryListingString(string url, int timeoutMS, bool useListDetails = false)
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
            // Sets empty credentials in the same way as the async listing method.
            ftpWebRequest.Credentials = new NetworkCredential();
            ftpWebRequest.Proxy = null;
            ftpWebRequest.Timeout = timeoutMS;
            StreamReader reader = new StreamReader(ftpWebRequest.GetResponse().GetResponseStream());
            String ret = reader.ReadToEnd();
            reader.Close();
            return ret;
        }
    }
}
