/*
 * Sends a text body to a fixed URL with HttpWebRequest and reads the reply as a string. Send
 * writes the body and keeps the request in _req. Recv then fetches the response for it, so Send
 * must come first, and each Send replaces the pending request. The private POST method does both
 * steps in one call against a given URL.
 */
using System;
using System.Net;
using System.IO;
using Android.Util;

namespace DoorAndroid
{
    public class WebApi: ICommunicate
    {
        private string _url;
        private string _method;
        private WebRequest _req;

        /// <summary>
        /// The fields are set before the checks, but a null or empty url or method still throws
        /// ArgumentNullException. The method defaults to "POST".
        /// </summary>
        public WebApi(string url, string method = "POST")
        {
            _url = url;
            _method = method;
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException();
            }
            if (string.IsNullOrEmpty(method))
            {
                throw new ArgumentNullException();
            }
        }

        public void Send(string message)
        {
            if (_method == null)
            {
                throw new ArgumentNullException("Method empty");
            }
            Send(message, _method);
        }


        /// <summary>
        /// An empty or null message throws before any request exists. The response is not fetched
        /// here. The method always returns true once the body is written.
        /// </summary>
        public bool Send(string message, string method)
        {
            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentNullException(message);
            }
            var request = (HttpWebRequest)WebRequest.Create(_url);
            request.Method = method;
            if (message != null)
            {
                using (var stream_w = new StreamWriter(request.GetRequestStream()))
                {
                    stream_w.Write(message);
                    stream_w.Flush();
                    stream_w.Close();
                }
            }
            _req = request;
            return true;
        }

        /// <summary>
        /// Throws if Send has not run. Any failure while getting or reading the response is logged
        /// and yields null, including an HTTP error status, which GetResponse raises as a
        /// WebException.
        /// </summary>
        public string Recv()
        {
            if (_req == null)
            {
                throw new ArgumentException("null webrequest , please send message before");
            }
            try
            {
                var http_resp = (HttpWebResponse)_req.GetResponse();
                using (StreamReader reader = new StreamReader(http_resp.GetResponseStream()))
                {
                    string result = reader.ReadToEnd();
                    Log.Debug("RESULT", result);

                    return result;
                }
            }
            catch (Exception ex)
            {
                Log.Warn("GET RESPONSE WARN", ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Errors while writing the body propagate; only response-side failures are caught and
        /// turned into null.
        /// </summary>
        private string POST(string url, string send)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            using (var stream_w = new StreamWriter(request.GetRequestStream()))
            {
                stream_w.Write(send);
                stream_w.Flush();
                stream_w.Close();
            }

            try
            {
                var resp = (HttpWebResponse)request.GetResponse();
                using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                {
                    string result = reader.ReadToEnd();
                    Log.Debug("RESULT", result);

                    return result;
                }
            }
            catch (Exception ex)
            {
                Log.Warn("GET RESPONSE WARN", ex.Message);
            }

            return null;
        }
    }
}
