/*
 * Declares an async client contract for requesting downloads, saving, reading and deleting
 * configurations keyed by certificate name, and reading request results, metadata and all results
 * of an operation. RequestDownloadAsync and GetAllAsync each have eight overloads that differ only
 * in how credential material is passed: as four encrypted parts in string or byte-array form plus
 * an algorithm, as only an encrypted pass phrase and transport key, as a request object, or as a
 * certificate name with pass phrase and key. Every member except the single-argument
 * GetDownloadRequestAsync accepts an authorization string, optional in most.
 */
using LanvoDor.CfdiDownload.Client.Schema;
using System;
using System.Threading.Tasks;

namespace LanvoDor.CfdiDownload.Client
{
    public interface IMassiveDownloadClient
    {

        /// <summary>
        /// These two overloads carry the same four encrypted parts, as strings or as byte arrays,
        /// and pair them with an AsymmetricEncryptionAlgorithm value passed as wrappingAlgorithm.
        /// </summary>
        Task<Guid> RequestDownloadAsync(string encryptedCertificate, string encryptedPrivateKey, string encryptedPassPhrase, string encryptedTransportKey, AsymmetricEncryptionAlgorithm wrappingAlgorithm, DownloadRequest request, string authorization = null);
        Task<Guid> RequestDownloadAsync(byte[] encryptedCertificate, byte[] encryptedPrivateKey, byte[] encryptedPassPhrase, byte[] encryptedTransportKey, AsymmetricEncryptionAlgorithm wrappingAlgorithm, DownloadRequest request, string authorization = null);
        /// <summary>
        /// These overloads leave out the certificate and private key and pass only the encrypted
        /// pass phrase and transport key.
        /// </summary>
        Task<Guid> RequestDownloadAsync(string encryptedPassPhrase, string encryptedTransportKey, DownloadRequest request, string authorization = null);
        Task<Guid> RequestDownloadAsync(byte[] encryptedPassPhrase, byte[] encryptedTransportKey, DownloadRequest request, string authorization = null);
        Task<Guid> RequestDownloadAsync(DecryptCertificateRequest decryptCertificate, DownloadRequest request, string authorization = null);
        Task<Guid> RequestDownloadAsync(DecryptCertificateNameRequest decryptCertificate, DownloadRequest request, string authorization = null);
        /// <summary>
        /// These overloads identify the certificate by certificateName alongside the encrypted pass
        /// phrase and transport key.
        /// </summary>
        Task<Guid> RequestDownloadAsync(string certificateName, string encryptedPassPhrase, string encryptedTransportKey, DownloadRequest request, string authorization = null);
        Task<Guid> RequestDownloadAsync(string certificateName, byte[] encryptedPassPhrase, byte[] encryptedTransportKey, DownloadRequest request, string authorization = null);
        /// <summary>
        /// The first two overloads take rfc, certificateName and FIEL metadata, the second adding
        /// enableAutomaticRequest; the third takes a complete ConfigurationDTO.
        /// </summary>
        Task SaveConfigurationAsync(string rfc, string certificateName, FIELMetadataDTO fielMetadataDTo, string authorization = null);
        Task SaveConfigurationAsync(string rfc, string certificateName, bool enableAutomaticRequest, FIELMetadataDTO fielMetadataDTO, string authorization = null);
        Task SaveConfigurationAsync(ConfigurationDTO request, string authorization = null);
        Task DeleteConfigurationAsync(string certificateName, string authorization = null);
        Task<ConfigurationDTO> GetConfigurationAsync(string certificateName, string authorization = null);
        /// <summary>
        /// A call with only instanceID binds here rather than to the paged overload, because C#
        /// prefers a candidate that needs no default arguments; a string second argument binds to
        /// the next overload, since it cannot convert to int offset.
        /// </summary>
        Task<System.Collections.Generic.List<DownloadRequestResult>> GetDownloadRequestAsync(Guid instanceID);
        Task<System.Collections.Generic.List<DownloadRequestResult>> GetDownloadRequestAsync(Guid instanceID, string authorization);
        /// <summary>
        /// To reach this overload, pass at least one paging or sorting argument, for example limit:
        /// 50; otherwise the shorter overloads win resolution.
        /// </summary>
        Task<System.Collections.Generic.List<DownloadRequestResult>> GetDownloadRequestAsync(Guid instanceID, int offset = 0, int limit = 0, string orderby = null, bool asc = true, string authorization = null);
        Task<OperationMetadataResult> GetMetadata(OperationMetadataRequest request, string authorization = null);
        /// <summary>
        /// Takes the same operationID, filterText and optional pagingParams that the
        /// OperationMetadataRequest constructor accepts.
        /// </summary>
        Task<OperationMetadataResult> GetMetadata(Guid operationID, string filterText, PagingParams pagingParams = null, string authorization = null);
        /// <summary>
        /// Mirrors the eight RequestDownloadAsync credential forms but targets an existing
        /// operationID instead of a DownloadRequest and returns a GetAllResult.
        /// </summary>
        Task<GetAllResult> GetAllAsync(string encryptedCertificate, string encryptedPrivateKey, string encryptedPassPhrase, string encryptedTransportKey, AsymmetricEncryptionAlgorithm wrappingAlgorithm, Guid operationID, string authorization = null);
        Task<GetAllResult> GetAllAsync(byte[] encryptedCertificate, byte[] encryptedPrivateKey, byte[] encryptedPassPhrase, byte[] encryptedTransportKey, AsymmetricEncryptionAlgorithm wrappingAlgorithm, Guid operationID, string authorization = null);
        Task<GetAllResult> GetAllAsync(string encryptedPassPhrase, string encryptedTransportKey, Guid operationID, string authorization = null);
        Task<GetAllResult> GetAllAsync(byte[] encryptedPassPhrase, byte[] encryptedTransportKey, Guid operationID, string authorization = null);
        Task<GetAllResult> GetAllAsync(DecryptCertificateRequest decryptCertificate, Guid operationID, string authorization = null);
        Task<GetAllResult> GetAllAsync(DecryptCertificateNameRequest decryptCertificate, Guid operationID, string authorization = null);
        Task<GetAllResult> GetAllAsync(string certificateName, string encryptedPassPhrase, string encryptedTransportKey, Guid operationID, string authorization = null);
        Task<GetAllResult> GetAllAsync(string certificateName, byte[] encryptedPassPhrase, byte[] encryptedTransportKey, Guid operationID, string authorization = null);
    }
}
