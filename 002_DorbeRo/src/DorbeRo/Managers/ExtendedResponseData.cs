/*
 * Carries one HTTP result (body text, response headers and status code), which only the
 * constructor sets, since every setter is private.
 */
using System.Collections.Generic;

namespace DorbeRo.Managers
{
    public class ExtendedResponseData
    {
        public ExtendedResponseData(string json, Dictionary<string, string> responseHeaders, int statusCode)
        {
            Json = json;
            ResponseHeaders = responseHeaders;
            StatusCode = statusCode;
        }

        public string Json { get; private set; }

        public Dictionary<string, string> ResponseHeaders { get; private set; }

        public int StatusCode { get; private set; }
    }
}
