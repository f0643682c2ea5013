using System;
using System.Collections.Generic;
using System.Windows.Controls;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.Managers
{
    public static class ProductManager
    {
        /// <summary>
        /// A list entry for each product.
        /// </summary>
        public static List<ListBoxItem> CreateListBoxItemListFromProducts(List<MicrosoftProduct> products)
        {
            throw new NotImplementedException();
        }
    }
}
