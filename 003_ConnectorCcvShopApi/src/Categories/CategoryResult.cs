/*
 * A category response with no members of its own beyond ResultBase.
 */
using Connector.CcvShop.Api.Base;

namespace Connector.CcvShop.Api.Categories
{
    public class CategoryResult : ResultBase
    {
    }
}
