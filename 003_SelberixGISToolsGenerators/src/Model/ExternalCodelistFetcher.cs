/*
 * Downloads an external codelist as text over HTTP with an XML Accept header, blocking until the
 * response arrives. Failures are logged and reported as null rather than thrown, so callers must
 * check the result before using it.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Selberix.GISTools.Generators.Model
{
    public class ExternalCodelistFetcher
    {
        /// <summary>
        /// Static, so every instance logs through the logger passed to the most recently
        /// constructed one.
        /// </summary>
        private static RepositoryLogger _logger;

        public ExternalCodelistFetcher(RepositoryLogger logger)
        {
            _logger = logger;
        }

        public string FetchAsXml(string url)
        {
            // Register addresses get a .gml suffix after all trailing slashes are trimmed: "a/b/"
            // becomes "a/b.gml", while "a/b.gml" is left as it is.
            if (url.Contains("register.geonorge.no") && !url.EndsWith(".gml"))
            {
                url = url.TrimEnd('/') + ".gml";
            }

            return GetWebServiceResponse(url, "application/xml");
        }

        private string GetWebServiceResponse(string url, string contentType)
        {
            try
            {
                // Sets the protocol for the whole process, not just for this request.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                string result = null;
                using var client = new HttpClient()
                {
                    BaseAddress = new Uri(url)
                };
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(contentType));
                using HttpResponseMessage response = client.GetAsync(url).Result;  // Blocking call
                if (response.IsSuccessStatusCode)
                {
                    result = response.Content.ReadAsStringAsync().Result;
                }
                else
                {
                    _logger.Log("ERROR: ExternalCodelist cannot be fetched from url " + url + " status: " + response.StatusCode.ToString(), "System");
                }
                // Null signals failure, whether from a non-success status or from an exception;
                // both are logged.
                return result;
            }
            catch (Exception e)
            {
                // Exceptions raised through .Result arrive wrapped in an AggregateException, and
                // the wrapper's message is what gets logged.
                _logger.Log("ERROR: ExternalCodelist cannot be fetched from url " + url + ": " + e.Message, "System");
                return null;
            }
        }
    }
}
