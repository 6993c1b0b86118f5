/*
 * Declares an async contract that reads metadata and statuses for a list of GUIDs and saves a list
 * of Metadata, each call taking an optional authorization string.
 */
using LanvoDor.ApiUtils.Client;
using LanvoDor.CfdiDownload.Client.Schema;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web;

namespace LanvoDor.CfdiDownload.Client
{
    public interface IISVDownloadClient
    {
        Task<List<Metadata>> GetMetadataAsync(List<Guid> ids, string authorization = null);
        Task<List<GetStatusResult>> GetStatusAsync(List<Guid> ids, string authorization = null);
        Task SaveMetadataAsync(List<Metadata> metadata, string authorization = null);
    }
}
