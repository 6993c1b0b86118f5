/*
 * Body for looking up metadata by UUID, with optional paging parameters.
 */
using System;
using System.Collections.Generic;

namespace LanvoDor.CfdiDownload.Client.Schema
{
    public class GetMetadataRequest
    {
        public List<Guid> UUIDs { get; set; }
        public PagingParams PagingParams { get; set; }

        public GetMetadataRequest()
        {
        }

        /// <summary>
        /// The ISV client passes only the UUIDs, so paging stays null there.
        /// </summary>
        public GetMetadataRequest(List<Guid> uuids,
            PagingParams pagingParams = null)
        {
            UUIDs = uuids;
            PagingParams = pagingParams;
        }
    }
}
