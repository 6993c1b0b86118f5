/*
 * Result of a GetAll call: two lists of URLs, one for metadata and one for CFDI documents.
 */
using System.Collections.Generic;

namespace LanvoDor.CfdiDownload.Client.Schema
{
    public class GetAllResult
    {
        public GetAllResult()
        {

        }
        public List<string> MetadataURLs { get; set; }
        public List<string> CfdiURLs { get; set; }
    }
}
