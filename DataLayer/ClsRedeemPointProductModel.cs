/*
 * Links one RedeemID to one ProductID, one RedeemPointProduct row.
 */
namespace ClsModel
{
    public class ClsRedeemPointProductModel
    {
        public int RedeemID { get; set; }
        public int ProductID { get; set; }
    }
}
