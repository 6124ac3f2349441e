/*
 * Reads and updates the coupon or voucher type assigned to one redeem-point setting, keyed by
 * RedeemID.
 */
using System.Data;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;

namespace ClsService
{
    public class RedeemPointSettingService
    {
        public DataTable getRedeemPointSettingByID(CDBUtil db, MySqlConnection conn, string id)
        {
            return db.List(conn, "SELECT RedeemID, CouponVoucherTypeID FROM RedeemPointSetting WHERE RedeemID = @p0", id);
        }

        public void changeCouponVoucherRedeemPointSetting(CDBUtil db, MySqlConnection conn, string id, string couponVoucherTypeID, string staffID)
        {
            // Values bind in argument order, so id is @p0 even though it appears last in the SQL.
            // NOW() stamps the time from the database server's clock.
            db.Execute(conn, "UPDATE RedeemPointSetting SET CouponVoucherTypeID = @p1, UpdateStaffID = @p2, UpdateDate = NOW() WHERE RedeemID = @p0",
                id, couponVoucherTypeID, staffID);
        }
    }
}
