/*
 * Encrypted certificate credentials sent as request headers rather than in the body. Two
 * constructor forms carry the full set: certificate, private key, pass phrase, transport key and
 * wrapping algorithm. Two more carry only the pass phrase and transport key. Byte-array
 * constructors Base64-encode their inputs. ToHttpHeaders decides from EncryptedCertificate whether
 * the certificate-related headers are included.
 */
using LanvoDor.ApiUtils.Client;
using System;
using System.Collections.Generic;

namespace LanvoDor.CfdiDownload.Client.Schema
{
    public class DecryptCertificateRequest
    {
        public string EncryptedCertificate { get; set; }
        public string EncryptedPrivateKey { get; set; }
        public string EncryptedTransportKey { get; set; }
        public string EncryptedPassPhrase { get; set; }
        public AsymmetricEncryptionAlgorithm WrappingAlgorithm { get; set; }

        public DecryptCertificateRequest()
        {
        }

        public DecryptCertificateRequest(string encryptedCertificate, string encryptedPrivateKey,
            string encryptedPassPhrase,
            string encryptedTransportKey, AsymmetricEncryptionAlgorithm wrappingAlgorithm)
        {
            EncryptedCertificate = encryptedCertificate;
            EncryptedPrivateKey = encryptedPrivateKey;
            EncryptedPassPhrase = encryptedPassPhrase;
            EncryptedTransportKey = encryptedTransportKey;
            WrappingAlgorithm = wrappingAlgorithm;
        }

        public DecryptCertificateRequest(byte[] encryptedCertificate, byte[] encryptedPrivateKey,
            byte[] encryptedPassPhrase,
            byte[] encryptedTransportKey, AsymmetricEncryptionAlgorithm wrappingAlgorithm)
        {
            // Convert.ToBase64String throws ArgumentNullException on a null array, so every array
            // must be supplied.
            EncryptedCertificate = Convert.ToBase64String(encryptedCertificate);
            EncryptedPrivateKey = Convert.ToBase64String(encryptedPrivateKey);
            EncryptedPassPhrase = Convert.ToBase64String(encryptedPassPhrase);
            EncryptedTransportKey = Convert.ToBase64String(encryptedTransportKey);
            WrappingAlgorithm = wrappingAlgorithm;
        }

        /// <summary>
        /// Leaves EncryptedCertificate null, so ToHttpHeaders emits only the pass-phrase and
        /// transport-key headers.
        /// </summary>
        public DecryptCertificateRequest(string encryptedPassPhrase,
            string encryptedTransportKey)
        {
            EncryptedPassPhrase = encryptedPassPhrase;
            EncryptedTransportKey = encryptedTransportKey;
        }

        public DecryptCertificateRequest(byte[] encryptedPassPhrase,
            byte[] encryptedTransportKey)
        {
            EncryptedPassPhrase = Convert.ToBase64String(encryptedPassPhrase);
            EncryptedTransportKey = Convert.ToBase64String(encryptedTransportKey);
        }

        internal Dictionary<string, string> ToHttpHeaders()
        {
            var headers = new Dictionary<string,string>();
            // The certificate, private key and algorithm headers go out together and only when a
            // certificate is present. A request from the two-argument constructor therefore yields
            // two headers, and a full one yields five.
            if (!String.IsNullOrEmpty(EncryptedCertificate))
            {
                headers.Add("X-Certificate", EncryptedCertificate);
                headers.Add("X-PrivateKey", EncryptedPrivateKey);
                // The algorithm is sent as the enum's integer value as text, not as its name.
                headers.Add("X-Algorithm", ((int)WrappingAlgorithm).ToString());
            }
            headers.Add("X-PassPhrase", EncryptedPassPhrase);
            headers.Add("X-TransportKey", EncryptedTransportKey);
            return headers;
        }
    }
}
