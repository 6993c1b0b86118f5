/*
 * Credentials that refer to a certificate by name, together with its encrypted pass phrase and
 * transport key, turned into request headers for the download and GetAll calls.
 */
using LanvoDor.ApiUtils.Client;
using System;
using System.Collections.Generic;

namespace LanvoDor.CfdiDownload.Client.Schema
{
    public class DecryptCertificateNameRequest
    {
        public string CertificateName { get; set; }
        public string EncryptedTransportKey { get; set; }
        public string EncryptedPassPhrase { get; set; }

        public DecryptCertificateNameRequest()
        {
        }

        public DecryptCertificateNameRequest(string certificateName, string encryptedPassPhrase,
            string encryptedTransportKey)
        {
            CertificateName = certificateName;
            EncryptedPassPhrase = encryptedPassPhrase;
            EncryptedTransportKey = encryptedTransportKey;
        }

        /// <summary>
        /// Byte arrays are stored as Base64 strings because header values must be text; a null
        /// array makes Convert.ToBase64String throw.
        /// </summary>
        public DecryptCertificateNameRequest(string certificateName, byte[] encryptedPassPhrase,
            byte[] encryptedTransportKey)
        {
            CertificateName = certificateName;
            EncryptedPassPhrase = Convert.ToBase64String(encryptedPassPhrase);
            EncryptedTransportKey = Convert.ToBase64String(encryptedTransportKey);
        }

        /// <summary>
        /// Always yields exactly three headers; values are added as they are, so a null property
        /// becomes a null header value, and the keys are fixed and distinct, so Add cannot collide.
        /// </summary>
        internal Dictionary<string,string> ToHttpHeaders()
        {
            var headers = new Dictionary<string, string>();
            headers.Add("X-CertificateName",CertificateName);
            headers.Add("X-PassPhrase", EncryptedPassPhrase);
            headers.Add("X-TransportKey", EncryptedTransportKey);
            return headers;
        }
    }
}
