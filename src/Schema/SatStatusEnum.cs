/*
 * Members without a value continue from the previous one, so Aceptada is 1, Vencida 6,
 * XmlMalFormado 301, SolicitudesAgotadas 5002 and LimiteAlcanzado 5008.
 */
namespace LanvoDor.CfdiDownload.Client.Schema
{
    public enum SatStatusEnum
    {
        Pendiente = 0,
        Aceptada,
        EnProceso,
        Terminada,
        Error,
        Rechazada,
        Vencida,
        UsuarioNoValido = 300,
        XmlMalFormado,
        SelloMalFormado,
        SelloIncorrecto,
        CertificadoCaduco,
        CertificadoInvalido,
        ErrorNoControlado = 404,
        Descargando = 2000,
        Descargado,
        SolicitudRecibida = 5000,
        TerceroNoAutorizado,
        SolicitudesAgotadas,
        /// <summary>
        /// The explicit values skip 5003 and 5006, which no member holds.
        /// </summary>
        SinInformación = 5004,
        SolicitudDuplicada,
        PaqueteNoExiste = 5007,
        LimiteAlcanzado,
    }
}
