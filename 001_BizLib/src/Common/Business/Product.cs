/*
 * Holds one product's identifier, name and sale price as strings, together with its group's
 * identifier and name.
 */
namespace BizLib.Common.Business
{
    public class Product
    {
        public string PRODUCT_INFO_ID = string.Empty;
        public string PRODUCT_NAME = string.Empty;
        public string SALE_PRICE = string.Empty;

        public string PRODUCT_GROUP_ID = string.Empty;
        public string GROUP_NAME = string.Empty;
    }
}
