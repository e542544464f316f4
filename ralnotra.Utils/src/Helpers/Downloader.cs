/*
 * Fetches a URL as text with two-second timeouts and a German Accept-Language header, decodes it
 * by the response charset or else UTF-8, and reports the HTTP status through an out parameter.
 */
using System.IO;
using System.Net;
using System.Text;

namespace ralnotra.Utils.Helpers
{
    public static class Downloader
    {

        public static string DownloadString(string uri)
        {
            int status;
            return DownloadString(uri, out status);
        }

        /// <summary>
        /// Status stays 0 and the result null when no response arrives; on an HTTP error status
        /// such as 404 the code is set but the result stays null. Only WebException is caught, so
        /// other failures propagate after the response is closed.
        /// </summary>
        public static string DownloadString(string uri, out int status)
        {
            string result = null;
            status = 0;
            HttpWebResponse resp = null;
            try
            {
                var req = (HttpWebRequest)WebRequest.Create(uri);
                req.ReadWriteTimeout = 2000; req.Timeout = 2000;
                req.Headers.Add("Accept-Language:de");
                resp = (HttpWebResponse)req.GetResponse();
                var enc = string.IsNullOrEmpty(resp.CharacterSet) ? Encoding.UTF8 : Encoding.GetEncoding(resp.CharacterSet);
                using (var reader = new StreamReader(resp.GetResponseStream(), enc))
                {
                    result = reader.ReadToEnd();
                }
                status = (int)resp.StatusCode;

            }
            catch (WebException w)
            {
                if (w.Status == WebExceptionStatus.ProtocolError)
                {
                    resp = (HttpWebResponse)w.Response;
                    status = (int)resp.StatusCode;
                }
            }
            finally { if (resp != null) resp.Close(); }
            return result;
        }
    }
}
