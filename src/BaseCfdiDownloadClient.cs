/*
 * Holds the API caller that the derived download clients send every request through, either
 * supplied directly or built as an HttpClientCaller from a host address.
 */
using LanvoDor.ApiUtils.Client;

namespace LanvoDor.CfdiDownload.Client
{
    public class BaseCfdiDownloadClient
    {
        protected IAPICaller _apiCaller = null;
        public BaseCfdiDownloadClient(IAPICaller apiCaller)
        {
            _apiCaller = apiCaller;
        }

        public BaseCfdiDownloadClient(string apiHost)
        {
            _apiCaller = new HttpClientCaller(apiHost);
        }
    }
}
