/*
 * Holds one request GUID with its numeric StatusID, status text and error message, all set after
 * construction.
 */
using System;

namespace LanvoDor.CfdiDownload.Client.Schema
{
    public class GetStatusResult
    {
        public GetStatusResult() { }
        public Guid RequestID { get; set; }
        public int StatusID { get; set; }
        public string Errormessage { get; set; }
        public string Status { get; set; }
    }
}
