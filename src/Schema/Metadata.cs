/*
 * Data carrier for one record with sender and receiver RFC and names, several dates, amount,
 * status and flags, read and written through Newtonsoft.Json.
 */
using Newtonsoft.Json;
using System;

namespace LanvoDor.CfdiDownload.Client.Schema
{
    public class Metadata
    {
        /// <summary>
        /// The JSON key is ID rather than UUID, so a payload must use ID for Newtonsoft.Json to
        /// fill this property.
        /// </summary>
        [JsonProperty("ID")]
        public Guid UUID { get; set; }
        public bool Active { get; set; }
        /// <summary>
        /// Only DeleteDate and CancellationDate are nullable; the other dates fall back to
        /// DateTime.MinValue when absent from JSON.
        /// </summary>
        public DateTime? DeleteDate { get; set; }
        public DateTime Timestamp { get; set; }
        public string RfcSender { get; set; }
        public string RfcReceiver { get; set; }
        public string NameSender { get; set; }
        public string NameReceiver { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime IssueDate { get; set; }
        public DateTime StampingDate { get; set; }
        public DateTime? CancellationDate { get; set; }
        public string RfcPAC { get; set; }
        public decimal Amount { get; set; }
        public string EffectProof { get; set; }
        public string Status { get; set; }
        public bool Downloaded { get; set; }
    }
}
