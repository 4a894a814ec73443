/*
 * Paging shapes for list responses: a page of typed items with start, size and links to
 * neighbouring pages.
 */
using System;
using System.Collections.Generic;

namespace Connector.CcvShop.Api.Base
{
    /// <summary>
    /// Holds only the next link, so it can be read without knowing the item type.
    /// </summary>
    public class MultipleResultBase : ResultBase
    {
        public Uri next { get; set; }
    }

    public class MultipleResultBase<T> : MultipleResultBase
    {
        public int start { get; set; }
        public int size { get; set; }
        public Uri first { get; set; }
        public Uri previous { get; set; }
        public List<T> items { get; set; }
    }
}
