/*
 * Binds the generic multiple-result base to attribute combination results, adding no members.
 */
using Connector.CcvShop.Api.Base;

namespace Connector.CcvShop.Api.Attributes
{
    public class MultipleAttributeCombinationsResult : MultipleResultBase<AttributeCombinationsResult>
    {
    }
}
