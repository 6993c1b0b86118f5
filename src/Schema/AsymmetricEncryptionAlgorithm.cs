/*
 * Enumerates the three choices that can be passed as wrappingAlgorithm to the download client.
 */
namespace LanvoDor.CfdiDownload.Client.Schema
{
    public enum AsymmetricEncryptionAlgorithm { RSA_OAEP, RSA1_5, RSA_OAEP_256 }
}
