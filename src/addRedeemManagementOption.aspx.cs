/*
 * Backs a page that picks what a redeem record offers: products for type 1, or one coupon/voucher
 * type for type 2. The record id and type come from the query string. Page_Load opens a MySQL
 * connection on every request and, on first load, fills the department and product check lists or
 * the voucher drop-down from the stored selection. btnSearch_Click rebuilds the product list from
 * the chosen departments and code. btnAddData_Click saves the choice and moves on to the shop-link
 * page. The event handlers use the connection that Page_Load opened earlier in the same request,
 * and Page_Unload closes it.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.Data;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;
using ClsGenTable;
using ClsService;
using ClsModel;
using ClsUtils;
using System.Web.Configuration;

public partial class Redeem_addRedeemManagementOption : System.Web.UI.Page
{
    #region Variable
    CDBUtil db = new CDBUtil();
    /// <summary>
    /// Starts as an unopened connection. connectionDB replaces it, but only when Page_Load finds a
    /// language in session.
    /// </summary>
    MySqlConnection conn = new MySqlConnection();

    ProductDeptService deptService = new ProductDeptService();
    ProductLevelService shopService = new ProductLevelService();
    ProductsService productService = new ProductsService();
    RedeemPointProductService pointProductService = new RedeemPointProductService();
    VoucherDetailService voucherService = new VoucherDetailService();
    RedeemPointSettingService pointSettingService = new RedeemPointSettingService();

    genTable generate = new genTable();
    Utils util = new Utils();
    #endregion

    /// <summary>
    /// Reads the server and database names from appSettings and opens the shared connection. A
    /// missing key makes the ToString call throw.
    /// </summary>
    protected void connectionDB()
    {
        string DBName = "", DBServer = "";
        DBName = WebConfigurationManager.AppSettings["DBName"].ToString();
        DBServer = WebConfigurationManager.AppSettings["DBServer"].ToString();
        conn = db.EstablishConnection(DBServer, DBName);
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        
        // Fills in the language and staff ID from appSettings only when the session has none, so
        // values already in the session are kept.
        Session["LangID"] = Session["LangID"] ?? WebConfigurationManager.AppSettings["LangID"];
        Session["StaffID"] = Session["StaffID"] ?? WebConfigurationManager.AppSettings["StaffID"];
        lbHeader.Text = "";
        lbBackMainPage.Text = "<a href='RedeemManagement.aspx'>Main Page</a>";

        // Both panels start hidden, so a type other than "1" or "2" shows neither of them.
        type1.Visible = false;
        type2.Visible = false;

        if (Session["LangID"] != null)
        {
            int lang = Convert.ToInt32(Session["LangID"]);
            int staffID = Convert.ToInt32(Session["StaffID"]);

            // The defaults "1" and "0" apply when the query string has no type or id.
            string type = "1";
            string id = "0";

            connectionDB();

            if (Request.QueryString.Get("type") != null)
            {
                type = Request.QueryString.Get("type");
            }

            // Because the session value is set from type here, the session checks below always
            // agree with type.
            Session["PageRedeemType"] = type;
            if (Request.QueryString.Get("id") != null)
            {
                id = Request.QueryString.Get("id");
            }
           
            if (type == "1" || Session["PageRedeemType"].ToString() == "1")
            {
                lbHeader.Text = "Select Product";
                type1.Visible = true;
                type2.Visible = false;
            }
            else if (type == "2" || Session["PageRedeemType"].ToString() == "2")
            {
                lbHeader.Text = "Select Coupon/Voucher";
                type1.Visible = false;
                type2.Visible = true;
                // For type 2, the save button is enabled on every request, because a voucher can
                // always be chosen from the list.
                btnAddData.Enabled = true;
            }

            // The lists are built only on first load. On postbacks the controls keep their items
            // and selections, so a search or save sees what the user checked.
            if (!Page.IsPostBack)
            {
                if (type == "1" || Session["PageRedeemType"].ToString() == "1")
                {
                    DataTable dt = pointProductService.getRedeemPointProductByID(db, conn, id);

                    // Fills the department list before any department is ticked below, since
                    // ticking matches on item values.
                    createChkListProductDept();

                    if (dt.Rows.Count > 0)
                    {
                        string pid = "";
                        string name = "";
                        string proDept = "";
                        string proLev1 = "";
                        string proLev2 = "";
                        string proLev3 = "";
                        string proLev4 = "";
                        string masProdCat = "";

                        int count = 0;

                        // Get Selection
                        DataTable DtSelPro;
                        // Joins the linked product IDs into a comma list, for example rows 5 and 9
                        // give "5,9", with a comma before every item except the first.
                        for (int j = 0; j < dt.Rows.Count; j++)
                        {
                            count++;
                            if (count != 1)
                            {
                                pid += ",";
                            }

                            pid += dt.Rows[j]["ProductID"].ToString();
                        }

                        DtSelPro = productService.getProductsByID(db, conn, pid);

                        count = 0;
                        for (int j = 0; j < DtSelPro.Rows.Count; j++)
                        {
                            count++;
                            
                            if (count != 1)
                            {
                                proDept += ",";
                            }

                            // Collects each selected product's department ID into the same kind of
                            // comma list, which is used to filter the product list below.
                            proDept += DtSelPro.Rows[j]["ProductDeptID"].ToString();

                            // Select Promotion Product Dept
                            if (DtSelPro.Rows[j]["ProductDeptID"].ToString() != "")
                            {
                                for (int k = 0; k < cblProDept.Items.Count; k++)
                                {
                                    if (cblProDept.Items[k].Value == DtSelPro.Rows[j]["ProductDeptID"].ToString())
                                    {
                                        cblProDept.Items[k].Selected = true;
                                    }
                                }
                            }
                        }

                        // Lists the products of the departments that hold the current selection,
                        // so the user sees the linked products next to their siblings.
                        dt = productService.getAllProductsByDeleted(db, conn, 0, "", "", name,
                            proDept, proLev1, proLev2, proLev3, proLev4, masProdCat);

                        chkListProduct.Items.Clear();

                        // Check in Promotion Selection
                        for (int j = 0; j < dt.Rows.Count; j++)
                        {
                            chkListProduct.Items.Insert(j, dt.Rows[j]["ProductName"].ToString());
                            chkListProduct.Items[j].Value = dt.Rows[j]["ProductID"].ToString();
                            chkListProduct.Items[j].Text = dt.Rows[j]["ProductCode"].ToString() + ":" + dt.Rows[j]["ProductName"].ToString();

                            // Ticks a listed product when its ID matches a product already linked
                            // to this redeem record. The loop stops at the first match.
                            for (int k = 0; k < DtSelPro.Rows.Count; k++)
                            {
                                if (dt.Rows[j]["ProductID"].ToString() == DtSelPro.Rows[k]["ProductID"].ToString())
                                {
                                    chkListProduct.Items[j].Selected = true;
                                    break;
                                }
                            }
                        }
                    }

                    // With no existing links, the product list stays empty on first load, so the
                    // panel is hidden and saving is off until a search fills the list.
                    if (chkListProduct.Items.Count == 0)
                    {
                        // Set product panel is not visible
                        panelProduct.Visible = false;
                        btnAddData.Enabled = false;
                    }
                    else
                    {
                        // Set product panel is visible
                        panelProduct.Visible = true;
                        btnAddData.Enabled = true;
                    }
                }
                else if (type == "2" || Session["PageRedeemType"].ToString() == "2")
                {
                    // For type 2, the stored coupon/voucher type is preselected. The value must
                    // exist in the drop-down built just above.
                    DataTable dt = pointSettingService.getRedeemPointSettingByID(db, conn, id);
                    createDDListVoucher();

                    if (dt.Rows.Count > 0)
                    {
                        ddListVoucher.SelectedValue = dt.Rows[0]["CouponVoucherTypeID"].ToString();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Closes the connection at the end of every request, including requests that ran a button
    /// handler.
    /// </summary>
    protected void Page_Unload(object sender, EventArgs e)
    {
        conn.Close();
    }

    protected void createDDListVoucher()
    {
        DataTable dt = voucherService.getVoucherDetail(db, conn);

        // Builds the items in query order, then inserts the placeholder at index 0, which moves
        // every voucher down by one.
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            ddListVoucher.Items.Insert(i, dt.Rows[i]["VoucherTypeName"].ToString());
            ddListVoucher.Items[i].Value = dt.Rows[i]["VoucherTypeID"].ToString();
        }

        ddListVoucher.Items.Insert(0, "Select Coupon/Voucher");
        // The placeholder's value "-1" is what SelectedValue returns if no voucher is chosen.
        ddListVoucher.Items[0].Value = "-1";
    }

    protected void createChkListProductDept()
    {
        string proDept = "";
        string proDeptID = "";

        DataTable dt = deptService.getAllProductDept(db, conn);

        // Each item shows "code: name" and carries the department ID as its value, which the
        // search and first-load matching compare against.
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            proDept = dt.Rows[i]["ProductDeptCode"].ToString() + ": " + dt.Rows[i]["ProductDeptName"].ToString();
            proDeptID = dt.Rows[i]["ProductDeptID"].ToString();
            cblProDept.Items.Insert(i, proDept);
            cblProDept.Items[i].Value = proDeptID;
        }
    }

    protected void btnAddData_Click(object sender, EventArgs e)
    {
        string type = "1";
        string id = "0";
        // Convert.ToInt32 on a missing session value gives 0.
        int staffID = Convert.ToInt32(Session["StaffID"]);

        if (Request.QueryString.Get("type") != null)
        {
            type = Request.QueryString.Get("type");
        }

        if (Request.QueryString.Get("id") != null)
        {
            id = Request.QueryString.Get("id");
        }

        // Uses only the query-string type, not the session copy. A type other than "1" or "2"
        // saves nothing but still redirects.
        if (type == "1")
        {
            ClsRedeemPointProductModel RedeemPoint;
            List<ClsRedeemPointProductModel> lstPoints = new List<ClsRedeemPointProductModel>();

            for (int i = 0; i < chkListProduct.Items.Count; i++)
            {
                if (chkListProduct.Items[i].Selected)
                {
                    RedeemPoint = new ClsRedeemPointProductModel();
                    // Convert.ToInt32 throws a FormatException if the id in the query string is
                    // not numeric.
                    RedeemPoint.RedeemID = Convert.ToInt32(id);
                    RedeemPoint.ProductID = Convert.ToInt32(chkListProduct.Items[i].Value);

                    lstPoints.Add(RedeemPoint);
                }
            }

            // Removes the old links before inserting the checked ones, so the saved set replaces
            // the previous one instead of adding to it. With nothing checked, the list passed to
            // the insert is empty.
            deleteOldProduct(id);
            pointProductService.insertRedeemPointProduct(db, conn, lstPoints);
        }
        else if (type == "2")
        {
            string couponVoucher = ddListVoucher.SelectedValue;
            // Saves whatever the drop-down holds, including "-1" if the placeholder is still
            // selected, together with the acting staff ID.
            pointSettingService.changeCouponVoucherRedeemPointSetting(db, conn, id, couponVoucher, staffID.ToString());
        }

        // Carries type and id forward so the shop-link page works on the same record.
        Response.Redirect("addRedeemManagementShopLink.aspx?type=" + type + "&id=" + id);
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        string id = "0";

        if (Request.QueryString.Get("id") != null)
        {
            id = Request.QueryString.Get("id");
        }

        // Goes back to the record's main edit page with only the id.
        Response.Redirect("addRedeemManagement.aspx?id=" + id);
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        string id = "0";
        // The product code from the text box is passed as a filter beside the department list.
        string code = txtMaterialCode.Text;
        string name = "";
        string proDept = "";
        string proLev1 = "";
        string proLev2 = "";
        string proLev3 = "";
        string proLev4 = "";
        string masProdCat = "";

        if (Request.QueryString.Get("id") != null)
        {
            id = Request.QueryString.Get("id");
        }

        // Reads the current links again so that search results keep showing the saved products as
        // ticked.
        DataTable dt = pointProductService.getRedeemPointProductByID(db, conn, id);

        // The code and the department list are also stored in session on every search.
        Session["ReportProductCode"] = code;
        int count = 0;

        // Joins the ticked department values, for example departments 2 and 7 give "2,7". With
        // none ticked the filter is the empty string.
        for (int i = 0; i < cblProDept.Items.Count; i++)
        {
            if (cblProDept.Items[i].Selected)
            {
                count += 1;

                if (count != 1)
                {
                    proDept += ",";
                }

                proDept += cblProDept.Items[i].Value;
            }
        }

        Session["ProDept"] = proDept;
        DataTable dtPro = productService.getAllProductsByDeleted(db, conn, 0, "", code, name,
            proDept, proLev1, proLev2, proLev3, proLev4, masProdCat);

        chkListProduct.Items.Clear();

        // Check in Promotion Item All Child
        for (int i = 0; i < dtPro.Rows.Count; i++)
        {
            // Insert adds the item with the name as its text, then the text is changed to
            // "code:name" and the value to the product ID.
            chkListProduct.Items.Insert(i, dtPro.Rows[i]["ProductName"].ToString());
            chkListProduct.Items[i].Value = dtPro.Rows[i]["ProductID"].ToString();
            chkListProduct.Items[i].Text = dtPro.Rows[i]["ProductCode"].ToString() + ":" + dtPro.Rows[i]["ProductName"].ToString();

            for (int j = 0; j < dt.Rows.Count; j++)
            {
                if (dtPro.Rows[i]["ProductID"].ToString() == dt.Rows[j]["ProductID"].ToString())
                {
                    chkListProduct.Items[i].Selected = true;
                    break;
                }
            }
        }

        if (chkListProduct.Items.Count == 0)
        {
            panelProduct.Visible = false;
            btnAddData.Enabled = false;
        }
        else
        {
            panelProduct.Visible = true;
            btnAddData.Enabled = true;
            // Attaches the client-side validatedata() check to the save button only when the
            // search returned products.
            btnAddData.OnClientClick = "javascript:return validatedata();";
        }

    }

    protected void deleteOldProduct(string id)
    {
        ClsRedeemPointProductModel RedeemPoint;
        List<ClsRedeemPointProductModel> lstPoints = new List<ClsRedeemPointProductModel>();

        // An empty id skips the delete. Otherwise it sends one model that carries only the
        // RedeemID.
        if (id != "")
        {
            RedeemPoint = new ClsRedeemPointProductModel();
            RedeemPoint.RedeemID = Convert.ToInt32(id);

            lstPoints.Add(RedeemPoint);

            pointProductService.deleteRedeemPointProduct(db, conn, lstPoints);
        }
    }
}
