/*
 * Removes one named property from the current site's property bag when an administrator submits
 * the page, then sends the browser back to PropertyBag.aspx. The OK handler passes the text box
 * value to the static delete helper, which works on SPContext's current web. Cancel redirects
 * without touching the bag.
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
    public class DeleteProperty : WebAdminPageBase
    {
        protected Button buttonOK;
        protected TextBox propertyNameTextBox;

        public DeleteProperty()
        {

        }
        /// <summary>
        /// Returning true asks the base page to limit this page to site administrators.
        /// </summary>
        protected override bool RequireSiteAdministrator
        {
            get
            {
                return true;
            }
        }

        public static void DeleteFromPropertyBag(string propertyName)
        {
            SPWeb myWeb = SPContext.Current.Web;
            // The key check turns a null web or an unknown name into a no-op, so nothing is
            // written and the unsafe-update flag is left alone.
            if (myWeb != null && myWeb.Properties.ContainsKey(propertyName))
            {
                // Unsafe updates are switched on only around the remove and the two Update calls,
                // and are switched off again afterwards. Properties.Update persists the bag and
                // Web.Update saves the web.
                myWeb.AllowUnsafeUpdates = true;
                myWeb.Properties.Remove(propertyName);
                myWeb.Properties.Update();
                myWeb.Update();
                myWeb.AllowUnsafeUpdates = false;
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
            // The text box value is used unchanged as the key, so it has to match an existing key
            // for anything to be removed.
            DeleteFromPropertyBag(propertyNameTextBox.Text);
            SPUtility.Redirect("PropertyBag.aspx", (SPRedirectFlags)21, Context);
        }

        protected void HandleCancelButtonClick(object sender, EventArgs e)
        {
            SPUtility.Redirect("PropertyBag.aspx", (SPRedirectFlags)21, Context);
        }
        #endregion
    }
}
