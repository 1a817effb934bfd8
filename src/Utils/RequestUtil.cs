/*
 * Sends one HTTP request and returns the whole response body as text. POST writes a UTF-8 JSON
 * body with its exact byte length, GET appends a query string to the URL, and both read the answer
 * through one helper. Server and network errors are not caught, so callers see them as exceptions.
 */
using System.IO;
using System.Net;
using System.Text;

namespace Utils
{
    public class RequestUtil
    {
        public static string HttpPost(string url, string postDataStr, CookieContainer cookie)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/json;charset=UTF-8";
            request.CookieContainer = cookie;
            byte[] data = Encoding.UTF8.GetBytes(postDataStr);
            // The length is the byte count, not the string length: a CJK character counts as three
            // bytes.
            request.ContentLength = data.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            return readResponse(request);
        }

        public static string HttpGet(string url, string queryStr, CookieContainer cookie)
        {
            // queryStr is joined as given, so it must already be URL-encoded; an empty one still
            // leaves a trailing ?.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url + "?" + queryStr);
            request.CookieContainer = cookie;
            return readResponse(request);
        }

        private static string readResponse(HttpWebRequest request)
        {
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                // The body is decoded as UTF-8 whatever charset the response declares.
                return reader.ReadToEnd();
            }
        }
    }
}
