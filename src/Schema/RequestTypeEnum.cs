/*
 * Request direction values, with Nothing as 0, Emitidos 1 and Recibidos 2.
 */
namespace LanvoDor.CfdiDownload.Client.Schema
{
    public enum RequestTypeEnum
    {
        Nothing = 0,
        Emitidos = 0x1,
        Recibidos  = 0x2
    }
}
