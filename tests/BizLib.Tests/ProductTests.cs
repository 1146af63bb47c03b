/*
 * Exercises product groups and products through ProductUtil's static methods, on the fresh
 * database each test gets from TestDatabase. The group test checks that the built-in default group
 * stays first and survives deletes, and that deleting a group removes its products. The product
 * test checks how empty optional fields are stored, how updates change a product, and the order in
 * which products are listed.
 */
using System;
using System.Data;
using BizLib.Common;
using BizLib.Common.Utils;
using Xunit;

namespace BizLib.Tests
{
    public class ProductTests : TestDatabase
    {
        [Fact]
        public void GroupsAreKeptAndTakeTheirProductsAlong()
        {
            string strGroupId = ProductUtil.AddProductGroup("Drinks");
            ProductUtil.UpdateProductGroup(strGroupId, "Hot drinks");
            // Renaming to an empty name is expected to keep the earlier name, so row 1 still reads
            // the non-empty rename.
            ProductUtil.UpdateProductGroup(strGroupId, "");
            // Two rows are expected: the default group, which sorts first, and the group added
            // here.
            DataTable dt = ProductUtil.GetProductGroupInfo();
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal(ConstValues.DEFAULT_GROUP_DATAKEY, dt.Rows[0]["PRODUCT_GROUP_ID"]);
            Assert.Equal("Hot drinks", dt.Rows[1]["GROUP_NAME"]);

            ProductUtil.AddProduct("P1", strGroupId, "Tea", "", "4.5", "", "");
            ProductUtil.AddProduct("P2", ConstValues.DEFAULT_GROUP_DATAKEY, "Cake", "5", "6", "pc", "");
            // Deleting the group should take P1 with it, while P2 stays because it sits in the
            // default group; the empty-id delete must change nothing.
            ProductUtil.DelProductGroup(strGroupId);
            ProductUtil.DelProductGroup("");

            Assert.Equal(1, ProductUtil.GetProductGroupInfo().Rows.Count);
            Assert.Equal(0, ProductUtil.SearchProductInfo("P1").Rows.Count);
            Assert.Equal(1, ProductUtil.SearchProductInfo("P2").Rows.Count);
        }

        [Fact]
        public void ProductsAreAddedUpdatedListedAndDeleted()
        {
            string strGroupId = ProductUtil.AddProductGroup("Drinks");
            ProductUtil.AddProduct("P1", strGroupId, "Tea", "", "4.5", "", "");
            ProductUtil.AddProduct("P2", ConstValues.DEFAULT_GROUP_DATAKEY, "Cake", "5", "6", "pc", "fresh");

            DataRow dr = ProductUtil.SearchProductInfo("P1").Rows[0];
            // An empty original price and an empty unit are stored as DBNull, not as empty text or
            // zero.
            Assert.Equal(DBNull.Value, dr["ORIGI_PRICE"]);
            Assert.Equal(DBNull.Value, dr["DANWEI"]);
            Assert.Equal(4.5, Convert.ToDouble(dr["SALE_PRICE"]));
            Assert.Equal("Drinks", dr["PRODUCT_GROUP_NAME"]);
            // An empty sale price cannot be parsed, so AddProduct throws FormatException, while an
            // empty original price above is accepted.
            Assert.Throws<FormatException>(() => ProductUtil.AddProduct("P3", strGroupId, "Bad", "", "", "", ""));

            // The update moves P2 into the new group and blanks its comment, so COMMENT reads
            // DBNull and the group name follows the new group id.
            ProductUtil.UpdateProductInfo("P2", strGroupId, "Cheesecake", "7", "8.5", "", "");
            dr = ProductUtil.SearchProductInfo("P2").Rows[0];
            Assert.Equal("Cheesecake", dr["PRODUCT_NAME"]);
            Assert.Equal(7.0, Convert.ToDouble(dr["ORIGI_PRICE"]));
            Assert.Equal(DBNull.Value, dr["COMMENT"]);
            Assert.Equal("Drinks", dr["PRODUCT_GROUP_NAME"]);

            DataTable dt = ProductUtil.GetAllProductInfo();
            // Listing is expected in product id order, P1 before P2.
            Assert.Equal(new[] { "P1", "P2" }, new[] { dt.Rows[0]["PRODUCT_INFO_ID"], dt.Rows[1]["PRODUCT_INFO_ID"] });

            ProductUtil.DelProduct("P1");
            // An empty id deletes nothing, so only P2 is left.
            ProductUtil.DelProduct("");
            Assert.Equal(1, ProductUtil.GetAllProductInfo().Rows.Count);
        }
    }
}
