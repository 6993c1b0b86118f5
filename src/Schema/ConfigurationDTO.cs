/*
 * Configuration for one certificate, posted and read as JSON by the massive download configuration
 * endpoint and keyed there by certificate name.
 */
namespace LanvoDor.CfdiDownload.Client.Schema
{
    public class ConfigurationDTO
    {
        public ConfigurationDTO()
        {

        }

        /// <summary>
        /// The enableAutomaticRequest argument fills AutomaticDownloadEnabled.
        /// </summary>
        public ConfigurationDTO(string rfc, string certificateName, bool enableAutomaticRequest, FIELMetadataDTO fielMetadataDTO)
        {
            RFC = rfc;
            CertificateName = certificateName;
            FielMetadata = fielMetadataDTO;
            AutomaticDownloadEnabled = enableAutomaticRequest;
        }

        public string RFC { get; set; }
        public string CertificateName { get; set; }

        public bool AutomaticDownloadEnabled { get; set; }

        public FIELMetadataDTO FielMetadata { get; set; }
    }
}
