/*
 * Wraps a list of request GUIDs; the parameterless constructor leaves RequestIDs null, and the
 * other stores the given list reference.
 */
using System;
using System.Collections.Generic;

namespace LanvoDor.CfdiDownload.Client.Schema
{
    public class GetStatusRequest
    {
        public List<Guid> RequestIDs { get; set; }
        public GetStatusRequest() { }
        public GetStatusRequest(List<Guid> requestIDs)
        {
            RequestIDs = requestIDs;
        }
    }
}
