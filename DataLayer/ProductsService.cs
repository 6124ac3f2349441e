/*
 * Reads product rows through CDBUtil.List. One query fetches department IDs for a set of product
 * IDs, and the other filters products by deletion flag, text fragments and comma-separated ID
 * lists.
 */
using System.Data;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;

namespace ClsService
{
    public class ProductsService
    {
        // ids: comma list of ProductID
        public DataTable getProductsByID(CDBUtil db, MySqlConnection conn, string ids)
        {
            // FIND_IN_SET matches whole list items, so ids "3,17" returns product 17 but not 7.
            return db.List(conn, "SELECT ProductID, ProductDeptID FROM Products WHERE FIND_IN_SET(ProductID, @p0)", ids);
        }

        // code and name match by part; the comma lists by membership; an empty filter takes all
        public DataTable getAllProductsByDeleted(CDBUtil db, MySqlConnection conn, int deleted, string unused, string code, string name,
            string proDept, string proLev1, string proLev2, string proLev3, string proLev4, string masProdCat)
        {
            // Each list placeholder is used twice, once in the empty test and once in FIND_IN_SET,
            // so one bound value serves both.
            string sql = "SELECT ProductID, ProductCode, ProductName FROM Products WHERE Deleted = @p0" +
                " AND ProductCode LIKE CONCAT('%', @p1, '%') AND ProductName LIKE CONCAT('%', @p2, '%')" +
                " AND (@p3 = '' OR FIND_IN_SET(ProductDeptID, @p3)) AND (@p4 = '' OR FIND_IN_SET(ProductLevel1ID, @p4))" +
                " AND (@p5 = '' OR FIND_IN_SET(ProductLevel2ID, @p5)) AND (@p6 = '' OR FIND_IN_SET(ProductLevel3ID, @p6))" +
                " AND (@p7 = '' OR FIND_IN_SET(ProductLevel4ID, @p7)) AND (@p8 = '' OR FIND_IN_SET(MasterProductCategoryID, @p8))" +
                " ORDER BY ProductCode";
            // Arguments bind by position: deleted to @p0, code to @p1, name to @p2, then the six
            // lists to @p3 through @p8. Reordering them would shift every filter.
            return db.List(conn, sql, deleted, code, name, proDept, proLev1, proLev2, proLev3, proLev4, masProdCat);
        }
    }
}
