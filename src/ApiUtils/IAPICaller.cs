using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace LanvoDor.ApiUtils.Client
{
    /// <summary>
    /// Sends one call to a route of the API and hands back the response as it came; the clients
    /// read its status and body themselves.
    /// </summary>
    public interface IAPICaller
    {
        Task<HttpResponseMessage> GetAsync(string route, string authorization);
        Task<HttpResponseMessage> GetAsync(string route, string authorization, Dictionary<string, string> headers);
        Task<HttpResponseMessage> PostAsync(string route, object body, string authorization);
        Task<HttpResponseMessage> PostAsync(string route, object body, string authorization, Dictionary<string, string> headers);
        Task<HttpResponseMessage> DeleteAsync(string route, string authorization);
    }
}
