/*
 * Builds a redirect link from a product code name and a page action.
 */
using System;

namespace Pleasant.Products
{
    public class ProductUrlFactory
    {
        private string ProductCodeName { get; set; }

        public ProductUrlFactory(string productCodeName)
        {
            ProductCodeName = productCodeName;
        }

        public string GetUrl(ProductUrlAction action)
        {
            // The code name is escaped so spaces or ampersands stay in its query value; the action
            // goes in as its enum name, such as Buy.
            return "http://www.priretia.example/Redirector/?Product=" + System.Uri.EscapeDataString(ProductCodeName) + "&Action=" + action;
        }
    }
}
