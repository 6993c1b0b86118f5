/*
 * Result of a download request; the attribute binds the JSON key operationID to OperationID.
 */
using Newtonsoft.Json;
using System;

namespace LanvoDor.CfdiDownload.Client.Schema
{
    public class DownloadResponse
    {
        public DownloadResponse()
        {
        }
        [JsonProperty("operationID")]
        public Guid OperationID { get; set; }
    }
}
