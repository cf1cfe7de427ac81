/*
 * Adds or overwrites one property in the current site's property bag from two text boxes, then
 * returns to PropertyBag.aspx. The OK handler hands the name and value to the static helper. The
 * helper uses the indexer when the key exists and Add when it does not, then persists the bag with
 * Properties.Update. Cancel only redirects.
 */
using System;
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
    public class UpdateProperty : WebAdminPageBase
    {
        protected Button buttonOK;
        protected TextBox propertyNameTextBox;
        protected TextBox propertyValueTextBox;

        public UpdateProperty()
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
        /// Both arguments come straight from the text boxes, so an empty value is stored as an
        /// empty string rather than removing the key.
        /// </summary>
        public static void UpdateToPropertyBag(string propertyName, string propertyValue)
        {
            SPWeb myWeb = SPContext.Current.Web;
            
            // Make sure the web is accessible.
            if (myWeb != null)
            {
                // Determine whether to do an update or an insert.
                if (myWeb.Properties.ContainsKey(propertyName))
                {
                    // Assigning through the indexer replaces the old value. Add is kept for new
                    // keys because a dictionary-style Add on an existing key throws.
                    myWeb.Properties[propertyName] = propertyValue;
                }
                else
                {
                    myWeb.Properties.Add(propertyName, propertyValue);
                }

                // A single Update call after either branch writes the changed bag back for the
                // web.
                myWeb.Properties.Update();
            }
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Only update the controls on the first GET.
            if (!Page.IsPostBack)
            {
            }
        }

        #region Event handlers

        protected void HandleOKButtonClick(object sender, EventArgs e)
        {
            UpdateToPropertyBag(propertyNameTextBox.Text, propertyValueTextBox.Text);
            SPUtility.Redirect("PropertyBag.aspx", (SPRedirectFlags)21, Context);
        }

        protected void HandleCancelButtonClick(object sender, EventArgs e)
        {
            SPUtility.Redirect("PropertyBag.aspx", (SPRedirectFlags)21, Context);
        }

       #endregion
    }
}
