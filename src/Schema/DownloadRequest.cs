/*
 * JSON body for a download request: date range, RFC, request type and an optional instance id.
 */
using System;

namespace LanvoDor.CfdiDownload.Client.Schema
{
    public class DownloadRequest
    {
        public DateTimeOffset StartDate { get; set; }
        public DateTimeOffset EndDate { get; set; }
        public string RFC { get; set; }
        public RequestTypeEnum Type { get; set; }
        public Guid? InstanceID { get; set; }
    }
}
