/*
 * Sends HTTP requests for the API clients. Each public method forwards to one private sender,
 * passing null for the body or extra headers it lacks. The sender builds a message from the full
 * URL, a JSON body, the Authorization value and any extra headers. It then sends that message on
 * one HttpClient shared by every instance.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace LanvoDor.ApiUtils.Client
{
    /// <summary>
    /// Calls the API under one host with HttpClient. Routes join the host with one slash, whether
    /// either side brings its own; bodies go as JSON written by Newtonsoft.Json.
    /// </summary>
    public class HttpClientCaller : IAPICaller
    {
        /// <summary>
        /// Static, so all callers, whatever their host, reuse one client and its connections;
        /// nothing is set on it, since every header travels on the per-call message instead.
        /// </summary>
        private static readonly HttpClient _httpClient = new HttpClient();
        private readonly string _apiHost;

        public HttpClientCaller(string apiHost)
        {
            _apiHost = apiHost.TrimEnd('/');
        }

        public Task<HttpResponseMessage> GetAsync(string route, string authorization)
        {
            return SendAsync(HttpMethod.Get, route, null, authorization, null);
        }

        public Task<HttpResponseMessage> GetAsync(string route, string authorization, Dictionary<string, string> headers)
        {
            return SendAsync(HttpMethod.Get, route, null, authorization, headers);
        }

        public Task<HttpResponseMessage> PostAsync(string route, object body, string authorization)
        {
            return SendAsync(HttpMethod.Post, route, body, authorization, null);
        }

        public Task<HttpResponseMessage> PostAsync(string route, object body, string authorization, Dictionary<string, string> headers)
        {
            return SendAsync(HttpMethod.Post, route, body, authorization, headers);
        }

        public Task<HttpResponseMessage> DeleteAsync(string route, string authorization)
        {
            return SendAsync(HttpMethod.Delete, route, null, authorization, null);
        }

        /// <summary>
        /// The authorization goes as given, and is left out when null; a null header value is
        /// sent empty.
        /// </summary>
        private async Task<HttpResponseMessage> SendAsync(HttpMethod method, string route, object body,
            string authorization, Dictionary<string, string> headers)
        {
            // The using disposes the request message and its content once the call ends.
            using (var message = new HttpRequestMessage(method, _apiHost + "/" + route.TrimStart('/')))
            {
                // A null body sends no content at all, as for GET and DELETE; any other object
                // becomes a UTF-8 JSON string.
                if (body != null)
                    message.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                // TryAddWithoutValidation sends the value without format checks, so a bare token
                // or a "Bearer ..." value both go out as given.
                if (authorization != null)
                    message.Headers.TryAddWithoutValidation("Authorization", authorization);
                if (headers != null)
                {
                    foreach (var header in headers)
                        message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                // Awaited inside the using block so the message is disposed only after the send
                // completes; the response is returned undisposed and belongs to the caller.
                return await _httpClient.SendAsync(message);
            }
        }
    }
}
