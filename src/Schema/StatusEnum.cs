/*
 * Declaration order differs from value order: Descargando is 4, Listo 5, Enpaquetando 6,
 * Descargado 7, and Error through Rechazada run 11 to 14.
 */
namespace LanvoDor.CfdiDownload.Client.Schema
{
    public enum StatusEnum
    {
        Pendiente = 1,
        Recibido,
        EnEspera,
        Descargando,
        Descargado = 7,
        Listo = 5,
        Enpaquetando = 6,
        Error = 11,
        SatError,
        Reintentando,
        Rechazada
    }
}
