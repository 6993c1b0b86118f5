/*
 * Values start at 1, so Expirado is 2 and Error is 3.
 */
namespace LanvoDor.CfdiDownload.Client.Schema
{
    public enum FielStatusEnum
    {
        Vigente = 1,
        Expirado,
        Error
    }
}
