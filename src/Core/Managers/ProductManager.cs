using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.Managers
{
    public static class ProductManager
    {
        /// <summary>
        /// A list entry for each product, showing its name and version, such as
        /// ".NET Framework v4 Full 4.8.09032".
        /// </summary>
        public static List<ListBoxItem> CreateListBoxItemListFromProducts(List<MicrosoftProduct> products)
        {
            return products.Select(product => new ListBoxItem { Content = (product.Name + " " + product.Version).Trim() }).ToList();
        }
    }
}
