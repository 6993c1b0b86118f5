/*
 * Client for three ISV download operations: looking up metadata by UUID, reading status by UUID,
 * and saving metadata. Each method posts a JSON body through the inherited API caller and reads
 * the whole response body as a string. It throws ApiCallException on a non-success status, and
 * otherwise deserializes the body with Json.NET. The token from the constructor is used only when
 * a call passes no authorization of its own.
 */
using System;
using System.Collections.Generic;
using LanvoDor.ApiUtils.Client;
using LanvoDor.ApiUtils.Client.Exceptions;
using System.Threading.Tasks;
using LanvoDor.CfdiDownload.Client.Schema;
using Newtonsoft.Json;
using System.Net.Http;

namespace LanvoDor.CfdiDownload.Client
{
    public class ISVDownloadClient: BaseCfdiDownloadClient, IISVDownloadClient
    {
        /// <summary>
        /// Set only by the two constructors that take a token, after the chained constructor has
        /// assigned the caller; otherwise it stays null.
        /// </summary>
        private readonly string AuthorizationToken = null;
        const string GETMETADATA_METHOD = "api/ISVDownload/GetByUUID";
        const string GETSTATUS_METHOD = "api/ISVDownload/GetStatus";
        const string SAVEMETADATA_METHOD = "api/ISVDownload/SaveMetadata";

        public ISVDownloadClient(IAPICaller apiCaller) : base(apiCaller)
        {
        }

        public ISVDownloadClient(string apiHost) : base(apiHost)
        {
        }

        public ISVDownloadClient(IAPICaller apiCaller, string authorizationToken) : this(apiCaller)
        {
            AuthorizationToken = authorizationToken;
        }

        public ISVDownloadClient(string apiHost, string authorizationToken) : this(apiHost)
        {
            AuthorizationToken = authorizationToken;
        }

        public async Task<List<Metadata>> GetMetadataAsync(List<Guid> ids, string authorization = null)
        {
            GetMetadataRequest request = new GetMetadataRequest(ids);
            // A per-call authorization wins over the stored token; when both are null, null is
            // what reaches PostAsync.
            HttpResponseMessage response = await _apiCaller.PostAsync(GETMETADATA_METHOD, request, authorization ?? AuthorizationToken);
            string content = await response.Content.ReadAsStringAsync();
            // The body is read before the status check so that a failed call's exception carries
            // both the response text and the numeric status code.
            if (!response.IsSuccessStatusCode)
                throw new ApiCallException(content, (int)response.StatusCode);

            return JsonConvert.DeserializeObject<List<Metadata>>(content);
        }

        public async Task<List<GetStatusResult>> GetStatusAsync(List<Guid> ids, string authorization = null)
        {
            GetStatusRequest request = new GetStatusRequest(ids);
            HttpResponseMessage response = await _apiCaller.PostAsync(GETSTATUS_METHOD, request, authorization ?? AuthorizationToken);
            string content = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new ApiCallException(content, (int)response.StatusCode);

            return JsonConvert.DeserializeObject<List<GetStatusResult>>(content);
        }

        public async Task SaveMetadataAsync(List<Metadata> metadata, string authorization = null)
        {
            // The metadata list itself is the body, with no request wrapper; the response body is
            // read only to fill the exception on failure.
            HttpResponseMessage response = await _apiCaller.PostAsync(SAVEMETADATA_METHOD, metadata, authorization ?? AuthorizationToken);
            string content = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new ApiCallException(content, (int)response.StatusCode);
        }
    }
}
