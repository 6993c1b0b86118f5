/*
 * Paging and ordering options whose constructors chain so that defaults apply first: page 1, size
 * 500, and an empty order list.
 */
using System.Collections.Generic;

namespace LanvoDor.CfdiDownload.Client.Schema
{
    public class PagingParams
    {
        public PagingParams()
        {
            PageNumber = 1;
            PageSize = 500;
            OrderParams = new List<OrderParams>();
        }
        /// <summary>
        /// Chains to the default constructor, so OrderParams starts as an empty list before size
        /// and number are overridden.
        /// </summary>
        public PagingParams(int pageSize, int pageNumber) : this()
        {
            PageNumber = pageNumber;
            PageSize = pageSize;
        }
        public PagingParams(int pageSize, int pageNumber, List<OrderParams> orderParams) : this(pageSize, pageNumber)
        {
            // Replaces the empty default list with the given one, which may be null.
            OrderParams = orderParams;
        }
        public int PageSize { get; set; }
        public int PageNumber { get; set; }
        public List<OrderParams> OrderParams { get; set; }
    }
}
