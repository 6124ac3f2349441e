/*
 * Reads, adds and removes the product links of redeem-point offers in RedeemPointProduct. Each
 * list item runs as its own command through CDBUtil.
 */
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;
using ClsModel;

namespace ClsService
{
    public class RedeemPointProductService
    {
        public DataTable getRedeemPointProductByID(CDBUtil db, MySqlConnection conn, string id)
        {
            // Gives one row per product linked to the offer, or an empty table for an unknown id.
            return db.List(conn, "SELECT RedeemID, ProductID FROM RedeemPointProduct WHERE RedeemID = @p0", id);
        }

        public void insertRedeemPointProduct(CDBUtil db, MySqlConnection conn, List<ClsRedeemPointProductModel> lstPoints)
        {
            foreach (ClsRedeemPointProductModel point in lstPoints)
            {
                // Rows are inserted one at a time in list order, and an exception stops the loop
                // before the remaining items.
                db.Execute(conn, "INSERT INTO RedeemPointProduct (RedeemID, ProductID) VALUES (@p0, @p1)", point.RedeemID, point.ProductID);
            }
        }

        // Removes all products of each listed offer
        public void deleteRedeemPointProduct(CDBUtil db, MySqlConnection conn, List<ClsRedeemPointProductModel> lstPoints)
        {
            foreach (ClsRedeemPointProductModel point in lstPoints)
            {
                // Only RedeemID is used, so for list items that share an offer, the first delete
                // removes the rows and the repeats remove nothing.
                db.Execute(conn, "DELETE FROM RedeemPointProduct WHERE RedeemID = @p0", point.RedeemID);
            }
        }
    }
}
