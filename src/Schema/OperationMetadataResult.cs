/*
 * Holds one page of Metadata with its size, number and total count; Result stays null until
 * assigned.
 */
using System.Collections.Generic;

namespace LanvoDor.CfdiDownload.Client.Schema
{
    public class OperationMetadataResult
    {
        public int PageSize { get; set; }
        public int PageNumber { get; set; }
        public int Total { get; set; }
        public List<Metadata> Result { get; set; }
        public OperationMetadataResult() { }
    }
}
