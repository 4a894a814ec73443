/*
 * Flags the app whose id AppInformation holds as registered, via a PATCH to the shop's apps
 * endpoint.
 */
using System;
using System.Threading.Tasks;
using Connector.CcvShop.Api.Base;
using Connector.CcvShop.Api.Execute;
using Connector.CcvShop.Interface;

namespace Connector.CcvShop.Api.Apps
{
    public class AppsContext : ContextBase
    {
        public async Task<bool> Verify(IConnectionCcvShop connection = null)
        {
            var p = new ExecuteParams(connection, null) { Uri = string.Format("/api/rest/v1/apps/{0}", AppInformation.Instance.AppId), Data = new { status_registered_codelab = true } };
            var result = await Patch(p);
            // Only the success flag reaches the caller; the rest of the result is ignored.
            return result.Success;
        }
    }
}
