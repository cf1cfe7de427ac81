/*
 * Fills a grid with one hard-coded row on every request, using the same two-column "PropertyBag"
 * table shape as the editor page but without reading any site. Page_Load rebuilds and rebinds the
 * DataSet on each load, postbacks included. The row handlers only write a word to the console.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace PropertyBagFeatureSample.ApplicationPages {
    public class WebForm1 : System.Web.UI.Page {
        protected HtmlForm form1;
        protected GridView GridView1;

        /// <summary>
        /// With no IsPostBack check, this rebind runs on postbacks too, and it runs before the
        /// control's row events are raised.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
            DataSet dataSetDst = new DataSet();
            DataTable tablePropertyBag = new DataTable("PropertyBag");
            dataSetDst.Tables.Add(tablePropertyBag);
            DataColumn dataColumn;
            dataColumn = new DataColumn("Property", System.Type.GetType("System.String"));
            dataSetDst.Tables["PropertyBag"].Columns.Add(dataColumn);
            dataColumn = new DataColumn("Value", System.Type.GetType("System.String"));
            dataSetDst.Tables["PropertyBag"].Columns.Add(dataColumn);
            DataRow dataRow;
            dataRow = tablePropertyBag.NewRow();
            // The single row ("aaa", "bbb") gives the grid one line to display.
            dataRow["Property"] = "aaa";
            dataRow["Value"] = "bbb";
            tablePropertyBag.Rows.Add(dataRow);

            GridView1.DataSource = dataSetDst;
            GridView1.DataBind();
        }

        protected void GridView1_SelectedIndexChanged(object sender, EventArgs e) {

        }
        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e) {
            Console.WriteLine("Updating");
        }
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e) {
            Console.WriteLine("Deleting");
        }

        public WebForm1() {
        }
    }
}
