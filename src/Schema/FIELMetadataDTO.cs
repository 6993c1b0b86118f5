/*
 * Certificate and private-key file names plus a validity date, carried inside ConfigurationDTO as
 * its FielMetadata.
 */
using System;

namespace LanvoDor.CfdiDownload.Client.Schema
{
    public class FIELMetadataDTO
    {

        public string CertificateFileName { get; set; }
        public string PrivateKeyFileName { get; set; }
        public DateTime Validity { get; set; }

        public FIELMetadataDTO()
        {

        }
        public FIELMetadataDTO(string certificateFileName, string privateKeyFileName, DateTime validity)
        {
            CertificateFileName = certificateFileName;
            PrivateKeyFileName = privateKeyFileName;
            Validity = validity;
        }
    }
}
