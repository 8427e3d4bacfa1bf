/*
 * Builds the header dictionaries for JSON requests, either through chained builder calls or
 * through the two ready-made sets in the director class.
 */
using System.Collections.Generic;

namespace DorbeRo.Managers
{
    public class RequestHeadersBuilder
    {
        private Dictionary<string, string> _headers;

        public RequestHeadersBuilder()
        {
            _headers = new Dictionary<string, string>();
        }

        public RequestHeadersBuilder AddContentType(string contentType)
        {
            // Dictionary.Add throws on a key already present, so each Add method may be called
            // only once per builder.
            _headers.Add("Content-Type", contentType);
            return this;
        }

        public RequestHeadersBuilder AddContentResultType(string contentResultType)
        {
            _headers.Add("Content-ResultType", contentResultType);
            return this;
        }

        public RequestHeadersBuilder AddAccept(string accept)
        {
            _headers.Add("Accept", accept);
            return this;
        }

        public RequestHeadersBuilder AddAuthorization(string token)
        {
            _headers.Add("Authorization", token);
            return this;
        }

        public Dictionary<string, string> Build()
        {
            // Returns the builder's own dictionary, not a copy, so later builder calls still
            // change it.
            return _headers;
        }
    }

    public static class RequestHeadersDirector
    {
        public static Dictionary<string, string> CreateDefaultHeaders()
        {
            return new RequestHeadersBuilder()
                .AddContentType("application/json")
                .AddContentResultType("application/json")
                .AddAccept("application/json")
                .Build();
        }

        public static Dictionary<string, string> CreateAuthBasedHeaders(string token)
        {
            var headers = CreateDefaultHeaders();
            // Example: token "abc" gives the three JSON headers plus Authorization "Basic abc";
            // AddAuthorization would store the token without that prefix.
            headers.Add("Authorization", string.Format("Basic {0}", token));
            return headers;
        }
    }
}
