/*
 * One download request as returned by the GetDownloadRequest endpoint, deserialized from JSON;
 * status and request type arrive as plain strings.
 */
using System;

namespace LanvoDor.CfdiDownload.Client.Schema
{
    public class DownloadRequestResult
    {
        public DownloadRequestResult()
        {
        }

        public Guid ID { get; set; }
        public string RFC { get; set; }
        public string RequestType { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int NumberDocuments { get; set; }

        public string Status { get; set; }
        /// <summary>
        /// Filled from the response; nothing here checks it against Status.
        /// </summary>
        public string ErrorMessage { get; set; }

        public virtual Guid IdentityID { get; set; }
        public virtual Guid ResourceID { get; set; }
        public virtual Guid InstanceID { get; set; }
    }
}
