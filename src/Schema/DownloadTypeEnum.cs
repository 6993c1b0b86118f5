/*
 * Flags enum in which Ambos combines CFDI and Metadata, giving it the value 3.
 */
using System;

namespace LanvoDor.CfdiDownload.Client.Schema
{
    [Flags]
    public enum DownloadTypeEnum
    {
        Nothing = 0,
        CFDI = 0x1,
        Metadata = 0x2,
        Ambos = CFDI | Metadata
    }
}
