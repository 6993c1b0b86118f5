/*
 * Client for the massive download service: requesting downloads, reading download requests,
 * managing per-certificate configurations, paging metadata and fetching result URLs. Most public
 * overloads only package their arguments into DecryptCertificateRequest,
 * DecryptCertificateNameRequest, ConfigurationDTO or OperationMetadataRequest and then delegate to
 * one worker per operation. Each worker sends the request through the inherited caller and reads
 * the body as a string. It throws ApiCallException with that body and the status code on failure,
 * and otherwise deserializes it with Json.NET. Certificate material never goes in the JSON body;
 * it travels as request headers built by ToHttpHeaders. Authorization falls back from the per-call
 * argument to the token stored at construction.
 */
using LanvoDor.ApiUtils.Client;
using LanvoDor.CfdiDownload.Client.Schema;
using LanvoDor.ApiUtils.Client.Exceptions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Net.Http;

namespace LanvoDor.CfdiDownload.Client
{
    public class MassiveDownloadClient : BaseCfdiDownloadClient, IMassiveDownloadClient
    {
        /// <summary>
        /// Fallback token for every call that passes no authorization; it is null unless one of the
        /// token-taking constructors was used.
        /// </summary>
        private readonly string AuthorizationToken = null;
        const string REQUESTDOWNLOAD_ENDPOINT = @"/api/MassiveDownload/Request";
        /// <summary>
        /// The trailing slash lets a certificate name be appended directly, as the get and delete
        /// calls do.
        /// </summary>
        const string CONFIGURATION_ENDPOINT = "api/MassiveDownload/Configuration/";
        /// <summary>
        /// Also ends in a slash so the instance id can be concatenated straight after it.
        /// </summary>
        const string GETDOWNLOADREQUEST_METHOD = "api/MassiveDownload/GetDownloadRequest/";
        const string GETMETADATAREQUEST_METHOD = "api/MassiveDownload/Metadata";
        /// <summary>
        /// No trailing slash here; the GetAll workers insert the slash themselves before the
        /// operation id.
        /// </summary>
        const string GETALL_METHOD = "api/MassiveDownload/GetAll";
        public MassiveDownloadClient(IAPICaller apiCaller) : base(apiCaller)
        {
        }

        public MassiveDownloadClient(string apiHost) : base(apiHost)
        {
        }

        /// <summary>
        /// The chained constructor runs first and sets the API caller through the base class; only
        /// then is the token stored.
        /// </summary>
        public MassiveDownloadClient(IAPICaller apiCaller, string authorizationToken): this(apiCaller)
        {
            AuthorizationToken = authorizationToken;
        }

        public MassiveDownloadClient(string apiHost, string authorizationToken) : this(apiHost)
        {
            AuthorizationToken = authorizationToken;
        }

        /// <summary>
        /// Full credential set as already-encoded strings, which are stored unchanged and sent
        /// through the DecryptCertificateRequest worker.
        /// </summary>
        public async Task<Guid> RequestDownloadAsync(string encryptedCertificate,
           string encryptedPrivateKey, string encryptedPassPhrase,
           string encryptedTransportKey, AsymmetricEncryptionAlgorithm wrappingAlgorithm,
           DownloadRequest request, string authorization = null)
        {
            DecryptCertificateRequest decryptCertificate = new DecryptCertificateRequest(encryptedCertificate,
                encryptedPrivateKey, encryptedPassPhrase,
                encryptedTransportKey, wrappingAlgorithm);
            return await RequestDownloadAsync(decryptCertificate, request, authorization);
        }

        /// <summary>
        /// Byte-array form of the full credential set; the request constructor Base64-encodes each
        /// array, so none may be null.
        /// </summary>
        public async Task<Guid> RequestDownloadAsync(byte[] encryptedCertificate,
           byte[] encryptedPrivateKey, byte[] encryptedPassPhrase,
           byte[] encryptedTransportKey, AsymmetricEncryptionAlgorithm wrappingAlgorithm,
           DownloadRequest request, string authorization = null)
        {
            DecryptCertificateRequest decryptCertificate = new DecryptCertificateRequest(encryptedCertificate,
                encryptedPrivateKey, encryptedPassPhrase,
                encryptedTransportKey, wrappingAlgorithm);
            return await RequestDownloadAsync(decryptCertificate, request, authorization);
        }

        /// <summary>
        /// Passes only the pass phrase and transport key, so the certificate headers are left out
        /// of the request and only X-PassPhrase and X-TransportKey are sent.
        /// </summary>
        public async Task<Guid> RequestDownloadAsync(string encryptedPassPhrase,
           string encryptedTransportKey,
           DownloadRequest request, string authorization = null)
        {
            DecryptCertificateRequest decryptCertificate = new DecryptCertificateRequest(encryptedPassPhrase,
                encryptedTransportKey);
            return await RequestDownloadAsync(decryptCertificate, request, authorization);
        }

        public async Task<Guid> RequestDownloadAsync(byte[] encryptedPassPhrase,
           byte[] encryptedTransportKey,
           DownloadRequest request, string authorization = null)
        {
            DecryptCertificateRequest decryptCertificate = new DecryptCertificateRequest(encryptedPassPhrase,
                encryptedTransportKey);
            return await RequestDownloadAsync(decryptCertificate, request, authorization);
        }

        /// <summary>
        /// Refers to the certificate by name, so the X-CertificateName header is sent in place of
        /// certificate and private-key headers.
        /// </summary>
        public async Task<Guid> RequestDownloadAsync(string certificateName,
          string encryptedPassPhrase, string encryptedTransportKey,
          DownloadRequest request, string authorization = null)
        {
            DecryptCertificateNameRequest decryptCertificate = new DecryptCertificateNameRequest(certificateName, encryptedPassPhrase,
                encryptedTransportKey);
            return await RequestDownloadAsync(decryptCertificate, request, authorization);
        }

        public async Task<Guid> RequestDownloadAsync(string certificateName,
           byte[] encryptedPassPhrase,
           byte[] encryptedTransportKey,
           DownloadRequest request, string authorization = null)
        {
            DecryptCertificateNameRequest decryptCertificate = new DecryptCertificateNameRequest(certificateName, encryptedPassPhrase,
                encryptedTransportKey);
            return await RequestDownloadAsync(decryptCertificate, request, authorization);
        }

        /// <summary>
        /// Worker for every DecryptCertificateRequest overload: the download request is posted as
        /// the JSON body with the credentials as extra headers. The reply is read as a
        /// DownloadResponse, and only its OperationID is returned.
        /// </summary>
        public async Task<Guid> RequestDownloadAsync(DecryptCertificateRequest decryptCertificate,
           DownloadRequest request, string authorization = null)
        {

            var certificateHeaders = decryptCertificate.ToHttpHeaders();
            HttpResponseMessage response = await _apiCaller.PostAsync(REQUESTDOWNLOAD_ENDPOINT, request, authorization ?? AuthorizationToken, certificateHeaders);
            string content = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new ApiCallException(content, (int)response.StatusCode);
            return JsonConvert.DeserializeObject<DownloadResponse>(content).OperationID;
        }

        /// <summary>
        /// Same flow as the worker above, but the headers come from DecryptCertificateNameRequest.
        /// </summary>
        public async Task<Guid> RequestDownloadAsync(DecryptCertificateNameRequest decryptCertificate,
           DownloadRequest request, string authorization = null)
        {

            var certificateHeaders = decryptCertificate.ToHttpHeaders();
            HttpResponseMessage response = await _apiCaller.PostAsync(REQUESTDOWNLOAD_ENDPOINT, request, authorization ?? AuthorizationToken, certificateHeaders);
            string content = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new ApiCallException(content, (int)response.StatusCode);
            return JsonConvert.DeserializeObject<DownloadResponse>(content).OperationID;
        }

        /// <summary>
        /// A one-argument call binds here rather than to the paged overload, because C# prefers the
        /// candidate that needs no omitted optional parameters.
        /// </summary>
        public async Task<List<DownloadRequestResult>> GetDownloadRequestAsync(Guid instanceID)
        {
            // Passing a string-typed null picks the (Guid, string) overload, which then falls back
            // to the stored token.
            string token = null;
            return await GetDownloadRequestAsync(instanceID, token);
        }

        public async Task<List<DownloadRequestResult>> GetDownloadRequestAsync(Guid instanceID, string authorization)
        {
            // The id goes straight after the method path, giving for example
            // api/MassiveDownload/GetDownloadRequest/ followed by the GUID in its hyphenated form.
            HttpResponseMessage response = await _apiCaller.GetAsync($"{GETDOWNLOADREQUEST_METHOD}{instanceID}", authorization ?? AuthorizationToken);
            string content = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new ApiCallException(content, (int)response.StatusCode);
            return JsonConvert.DeserializeObject<List<DownloadRequestResult>>(content);
        }

        public async Task<List<DownloadRequestResult>> GetDownloadRequestAsync(Guid instanceID,
            int offset = 0, int limit = 0, string orderby = null, bool asc = true,
            string authorization = null)
        {
            // All four parameters are always sent. With the defaults the string is
            // ?offset=0&limit=0&orderby=&asc=True, since a null orderby interpolates as empty and
            // bool formats as True or False. The values are inserted without URL encoding.
            string parameters = $"?offset={offset}&limit={limit}&orderby={orderby}&asc={asc}";
            HttpResponseMessage response = await _apiCaller.GetAsync($"{GETDOWNLOADREQUEST_METHOD}{instanceID}{parameters}", authorization ?? AuthorizationToken);
            string content = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new ApiCallException(content, (int)response.StatusCode);
            return JsonConvert.DeserializeObject<List<DownloadRequestResult>>(content);
        }

        /// <summary>
        /// Shorthand that saves the configuration with automatic requests enabled.
        /// </summary>
        public async Task SaveConfigurationAsync(string rfc, string certificateName, FIELMetadataDTO fielMetadataDTo, string authorization = null)
        {
            await SaveConfigurationAsync(rfc, certificateName, true, fielMetadataDTo, authorization);
        }

        public async Task SaveConfigurationAsync(string rfc, string certificateName, bool enableAutomaticRequest, FIELMetadataDTO fielMetadataDTO,
             string authorization = null)
        {
            ConfigurationDTO request = new ConfigurationDTO(rfc, certificateName, enableAutomaticRequest, fielMetadataDTO);
            await SaveConfigurationAsync(request, authorization);
        }

        /// <summary>
        /// Worker for both convenience overloads; the ConfigurationDTO is the POST body and a
        /// successful response body is ignored.
        /// </summary>
        public async Task SaveConfigurationAsync(ConfigurationDTO request, string authorization = null)
        {
            HttpResponseMessage response = await _apiCaller.PostAsync(CONFIGURATION_ENDPOINT, request, authorization ?? AuthorizationToken);
            string content = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new ApiCallException(content, (int)response.StatusCode);
        }

        public async Task DeleteConfigurationAsync(string certificateName, string authorization = null)
        {
            // The certificate name becomes the last path segment, so the resource deleted is the
            // one GetConfigurationAsync reads with the same name.
            HttpResponseMessage response = await _apiCaller.DeleteAsync(CONFIGURATION_ENDPOINT + certificateName, authorization ?? AuthorizationToken);
            string content = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new ApiCallException(content, (int)response.StatusCode);
        }

        public async Task<ConfigurationDTO> GetConfigurationAsync(string certificateName, string authorization = null)
        {
            // GET on the same name-based path that DeleteConfigurationAsync uses; the body is
            // deserialized into a ConfigurationDTO.
            HttpResponseMessage response = await _apiCaller.GetAsync(CONFIGURATION_ENDPOINT + certificateName, authorization ?? AuthorizationToken);
            string content = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new ApiCallException(content, (int)response.StatusCode);

            return JsonConvert.DeserializeObject<ConfigurationDTO>(content);
        }

        /// <summary>
        /// Posts the paging and filter request and returns the service's page of metadata for that
        /// operation.
        /// </summary>
        public async Task<OperationMetadataResult> GetMetadata(OperationMetadataRequest request, string authorization = null)
        {
            HttpResponseMessage response = await _apiCaller.PostAsync(GETMETADATAREQUEST_METHOD, request, authorization ?? AuthorizationToken);
            string content = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new ApiCallException(content, (int)response.StatusCode);

            return JsonConvert.DeserializeObject<OperationMetadataResult>(content);
        }

        /// <summary>
        /// Builds the request from its parts; pagingParams may be left null and is passed through
        /// unchanged.
        /// </summary>
        public async Task<OperationMetadataResult> GetMetadata(Guid operationID, string filterText, PagingParams pagingParams = null, string authorization = null)
        {
            OperationMetadataRequest request = new OperationMetadataRequest(operationID, filterText, pagingParams);
            return await GetMetadata(request, authorization);
        }

        /// <summary>
        /// The GetAll overloads mirror the RequestDownloadAsync ones: each wraps its credentials
        /// and delegates to one of the two workers at the end.
        /// </summary>
        public async Task<GetAllResult> GetAllAsync(string encryptedCertificate,
           string encryptedPrivateKey, string encryptedPassPhrase,
           string encryptedTransportKey, AsymmetricEncryptionAlgorithm wrappingAlgorithm,
           Guid operationID, string authorization = null)
        {
            DecryptCertificateRequest decryptCertificate = new DecryptCertificateRequest(encryptedCertificate,
                encryptedPrivateKey, encryptedPassPhrase,
                encryptedTransportKey, wrappingAlgorithm);
            return await GetAllAsync(decryptCertificate, operationID, authorization);
        }

        /// <summary>
        /// Each array is Base64-encoded by the request constructor before it becomes a header
        /// value.
        /// </summary>
        public async Task<GetAllResult> GetAllAsync(byte[] encryptedCertificate,
           byte[] encryptedPrivateKey, byte[] encryptedPassPhrase,
           byte[] encryptedTransportKey, AsymmetricEncryptionAlgorithm wrappingAlgorithm,
           Guid operationID, string authorization = null)
        {
            DecryptCertificateRequest decryptCertificate = new DecryptCertificateRequest(encryptedCertificate,
                encryptedPrivateKey, encryptedPassPhrase,
                encryptedTransportKey, wrappingAlgorithm);
            return await GetAllAsync(decryptCertificate, operationID, authorization);
        }

        /// <summary>
        /// Without a certificate, only the pass-phrase and transport-key headers accompany the GET.
        /// </summary>
        public async Task<GetAllResult> GetAllAsync(string encryptedPassPhrase,
           string encryptedTransportKey,
           Guid operationID, string authorization = null)
        {
            DecryptCertificateRequest decryptCertificate = new DecryptCertificateRequest(encryptedPassPhrase,
                encryptedTransportKey);
            return await GetAllAsync(decryptCertificate, operationID, authorization);
        }

        public async Task<GetAllResult> GetAllAsync(byte[] encryptedPassPhrase,
           byte[] encryptedTransportKey,
           Guid operationID, string authorization = null)
        {
            DecryptCertificateRequest decryptCertificate = new DecryptCertificateRequest(encryptedPassPhrase,
                encryptedTransportKey);
            return await GetAllAsync(decryptCertificate, operationID, authorization);
        }

        /// <summary>
        /// Refers to the certificate by name, producing the X-CertificateName header set.
        /// </summary>
        public async Task<GetAllResult> GetAllAsync(string certificateName,
          string encryptedPassPhrase, string encryptedTransportKey,
          Guid operationID, string authorization = null)
        {
            DecryptCertificateNameRequest decryptCertificate = new DecryptCertificateNameRequest(certificateName, encryptedPassPhrase,
                encryptedTransportKey);
            return await GetAllAsync(decryptCertificate, operationID, authorization);
        }

        public async Task<GetAllResult> GetAllAsync(string certificateName,
           byte[] encryptedPassPhrase,
           byte[] encryptedTransportKey,
           Guid operationID, string authorization = null)
        {
            DecryptCertificateNameRequest decryptCertificate = new DecryptCertificateNameRequest(certificateName, encryptedPassPhrase,
                encryptedTransportKey);
            return await GetAllAsync(decryptCertificate, operationID, authorization);
        }

        /// <summary>
        /// A GET to api/MassiveDownload/GetAll/{operationID} with the credential headers attached;
        /// the reply lists the metadata and CFDI URLs for that operation.
        /// </summary>
        public async Task<GetAllResult> GetAllAsync(DecryptCertificateRequest decryptCertificate,
           Guid operationID, string authorization = null)
        {
            var certificateHeaders = decryptCertificate.ToHttpHeaders();
            HttpResponseMessage response = await _apiCaller.GetAsync($"{GETALL_METHOD}/{operationID}", authorization ?? AuthorizationToken, certificateHeaders);
            string content = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new ApiCallException(content, (int)response.StatusCode);
            return JsonConvert.DeserializeObject<GetAllResult>(content);
        }

        /// <summary>
        /// Identical to the worker above except that the headers come from the name-based request.
        /// </summary>
        public async Task<GetAllResult> GetAllAsync(DecryptCertificateNameRequest decryptCertificate,
           Guid operationID, string authorization = null)
        {
            var certificateHeaders = decryptCertificate.ToHttpHeaders();
            HttpResponseMessage response = await _apiCaller.GetAsync($"{GETALL_METHOD}/{operationID}", authorization ?? AuthorizationToken, certificateHeaders);
            string content = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new ApiCallException(content, (int)response.StatusCode);
            return JsonConvert.DeserializeObject<GetAllResult>(content);
        }

    }
}
