/*
 * Lists all voucher types, with ID and name, ordered by ID, as a DataTable.
 */
using System.Data;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;

namespace ClsService
{
    public class VoucherDetailService
    {
        public DataTable getVoucherDetail(CDBUtil db, MySqlConnection conn)
        {
            return db.List(conn, "SELECT VoucherTypeID, VoucherTypeName FROM VoucherType ORDER BY VoucherTypeID");
        }
    }
}
