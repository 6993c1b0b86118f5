/*
 * Bundles an operation GUID, a filter text and optional paging; the parameterless constructor
 * leaves OperationID as Guid.Empty and the others null.
 */
using System;

namespace LanvoDor.CfdiDownload.Client.Schema
{
    public class OperationMetadataRequest
    {
        public OperationMetadataRequest() { }
        public OperationMetadataRequest(Guid operationID, string filterText, PagingParams pagingParams = null)
        {
            OperationID = operationID;
            FilterText = filterText;
            // No default PagingParams is created here, so omitting pagingParams leaves the
            // property null.
            PagingParams = pagingParams;
        }
        public string FilterText { get; set; }
        public Guid OperationID { get; set; }
        public PagingParams PagingParams { get; set; }
    }
}
