/*
 * A page of CategoryResult items with the inherited paging fields and links.
 */
using Connector.CcvShop.Api.Base;

namespace Connector.CcvShop.Api.Categories
{
    public class MultipleCategoriesResult : MultipleResultBase<CategoryResult>
    {
    }
}
