/*
 * Shows every key and value in the current site's property bag in a grid and routes the buttons to
 * the pages that change it. On the first GET, OnLoad binds the grid to a DataSet built by
 * GetProperties, which copies each bag entry into a two-column "PropertyBag" table. Postbacks skip
 * the rebind. The OK and Update buttons both go to UpdateProperty.aspx, and Delete goes to
 * DeleteProperty.aspx; those pages make the edit and redirect back to PropertyBag.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.Utilities;
using Microsoft.SharePoint.WebPartPages;
using Microsoft.SharePoint.ApplicationPages;
using System.Data.SqlClient;

namespace PropertyBagFeatureSample.ApplicationPages
{
    public class PropertyBagEditor : WebAdminPageBase
    {
        protected Button buttonOK;
        protected Button buttonUpdate;
        protected Button buttonDelete;
        protected GridView gridView1;

        public PropertyBagEditor()
        {

        }
        protected override bool RequireSiteAdministrator
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Builds a one-table DataSet with the string columns Property and Value, adding one row
        /// per key of the current web's property bag in the order the keys enumerate. It returns
        /// null if any step throws.
        /// </summary>
        public static DataSet GetProperties()
        {
            try
            {
                // Create the dataset.
                DataSet dataSetDst = new DataSet();

                // Create a table which will hold the data in the property bag.
                DataTable tablePropertyBag = new DataTable("PropertyBag");
                dataSetDst.Tables.Add(tablePropertyBag);

                // Setup the table schema.
                DataColumn dataColumn;
                // The column names must match the ones the grid markup and the test page use,
                // since rows are addressed by these names.
                dataColumn = new DataColumn("Property",System.Type.GetType("System.String"));
                dataSetDst.Tables["PropertyBag"].Columns.Add(dataColumn);
                dataColumn = new DataColumn("Value", System.Type.GetType("System.String"));
                dataSetDst.Tables["PropertyBag"].Columns.Add(dataColumn);

                // Get the properties from the current web.
                SPWeb myWeb = SPContext.Current.Web;
                foreach (string key in myWeb.Properties.Keys)
                {
                    DataRow dataRow;
                    dataRow = tablePropertyBag.NewRow();
                    dataRow["Property"] = key;
                    // The value is read back through the same key, so a bag holding key "a" with
                    // value "1" becomes the row ("a", "1").
                    dataRow["Value"] = myWeb.Properties[key];
                    tablePropertyBag.Rows.Add(dataRow);
                }

                return dataSetDst;
            }
            catch
            {
                // Any exception, including a missing current context, yields null, and the grid is
                // then bound to null.
                return null;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Only update the controls on the first GET.
            if (!Page.IsPostBack)
            {
                // Bind data to the grid control.
                gridView1.DataSource = GetProperties();
                // Binding only on the first request relies on view state to keep the grid's rows
                // across later postbacks.
                gridView1.DataBind();
            }
        }

        #region Event handlers

        protected void HandleOKButtonClick(object sender, EventArgs e)
        {
            // Neither this button nor Update passes the selected row on, so the target page
            // receives no property name.
            SPUtility.Redirect("UpdateProperty.aspx", (SPRedirectFlags)21, Context);
        }

        protected void HandleUpdateButtonClick(object sender, EventArgs e)
        {
            SPUtility.Redirect("UpdateProperty.aspx", (SPRedirectFlags)21, Context);
        }

        protected void HandleDeleteButtonClick(object sender, EventArgs e)
        {
            SPUtility.Redirect("DeleteProperty.aspx", (SPRedirectFlags)21, Context);
        }

        #endregion
    }
}
