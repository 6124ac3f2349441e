/*
 * Lists every product department, sorted by code, as a DataTable through CDBUtil and an open
 * connection.
 */
using System.Data;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;

namespace ClsService
{
    public class ProductDeptService
    {
        public DataTable getAllProductDept(CDBUtil db, MySqlConnection conn)
        {
            return db.List(conn, "SELECT ProductDeptID, ProductDeptCode, ProductDeptName FROM ProductDept ORDER BY ProductDeptCode");
        }
    }
}
