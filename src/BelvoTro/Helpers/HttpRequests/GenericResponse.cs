/*
 * Holds one HTTP exchange: URL, request headers, payload, response text and status code. Strings
 * start empty and the status at -1, which stays when no status arrives.
 */
using System.Collections.Generic;


namespace BelvoTro.Helpers.HttpRequests
{
    public class GenericResponse
    {
        public GenericResponse()
        {
            this.Url = "";
            this.Request = "";
            this.Response = "";
            this.StatusCode = -1;

        }

        public string Url { get; set; }
        public Dictionary<string, string> RequestHeaders { get; set; }

        public string Request { get; set; }

        public string Response { get; set; }

        public int StatusCode { get; set; }
    }
}
