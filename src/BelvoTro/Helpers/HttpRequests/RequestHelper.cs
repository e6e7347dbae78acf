/*
 * Sends one synchronous HTTP request and returns a GenericResponse in place of throwing. It
 * records the URL, payload and headers first. It sends the payload as UTF-8 for every method
 * except GET. It then reads the body and status from the normal response or, for error statuses,
 * from the WebException's response; failures without a response leave only error text.
 */
using Android.App;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace BelvoTro.Helpers.HttpRequests
{
    public class RequestHelper
    {
        public static GenericResponse SendRequest(string requestUrl, string httpMethod, string requestPayload, string contentType, Dictionary<string, string> headers = null)
        {

            GenericResponse r = new GenericResponse();
            r.Url = requestUrl;
            r.Request = requestPayload;

            // An empty dictionary lets the header loop run and makes the result report no headers
            // rather than null.
            if (headers == null) headers = new Dictionary<string, string>();

            r.RequestHeaders = headers;

            try
            {
                byte[] payloadBytes = System.Text.Encoding.UTF8.GetBytes(requestPayload);

                // Both settings are process-wide statics, so they affect every later WebRequest in
                // the app, not only this call.
                ServicePointManager.Expect100Continue = false;
                System.Net.WebRequest.DefaultWebProxy = null;

                HttpWebRequest webRequest = (HttpWebRequest)System.Net.WebRequest.Create(requestUrl);
                webRequest.Method = httpMethod;
                // A timeout raises a WebException without a response, so the result holds its
                // message and -1.
                webRequest.Timeout = (int)TimeSpan.FromSeconds(20).TotalMilliseconds;
                webRequest.Proxy = null;
                webRequest.ContentLength = payloadBytes.Length;
                webRequest.ContentType = contentType;

                // Headers that HttpWebRequest manages through its own properties make Add throw;
                // the general catch then returns the error text.
                foreach(var s in headers)
                {
                    webRequest.Headers.Add(s.Key, s.Value);
                }

                // GET sends no body, so the payload bytes are only written for other methods.
                if(httpMethod != "GET")
                {
                    using (Stream postStream = webRequest.GetRequestStream())
                    {
                        postStream.Write(payloadBytes, 0, payloadBytes.Length);
                    }
                }

                // Error statuses such as 404 or 500 make GetResponse throw a WebException, handled
                // below with the server's reply.
                HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse();
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    r.Response = reader.ReadToEnd();
                }
                r.StatusCode = (int)response.StatusCode;

                response.Close();
            }
            catch (WebException ex)
            {
                // A protocol error still carries the server's response, so its status and body are
                // kept just as for a success.
                if(ex.Response != null)
                {
                    using (HttpWebResponse errorResponse = (HttpWebResponse)ex.Response)
                    {
                        r.StatusCode = (int)errorResponse.StatusCode;
                        using (var responseStream = errorResponse.GetResponseStream())
                        {
                            using (StreamReader responseReader = new StreamReader(responseStream))
                            {
                                r.Response = responseReader.ReadToEnd();
                            }
                        }
                    };
                }
                else
                {
                    // With no response (for example, a refused connection or a timeout), only the
                    // exception message is stored.
                    r.Response = ex.Message;
                    r.StatusCode = -1;
                }
            }
            catch (Exception ex)
            {
                // Any other failure, such as a malformed URL or a rejected header, usually leaves
                // StatusCode at -1 from the constructor and marks the text as an error.
                r.Response = "**ERROR** " + Environment.NewLine + ex.Message;

            }
    
            return r;
        }

        
    }
}
