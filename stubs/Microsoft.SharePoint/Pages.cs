// Stand-in for SharePoint's page classes and utilities (not SharePoint). It has no users and no
// sign-in: RequireSiteAdministrator is there for the pages to override, and nothing checks it.
using System;
using System.Security;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;

namespace Microsoft.SharePoint.WebControls
{
    public class LayoutsPageBase : Page
    {
    }
}

namespace Microsoft.SharePoint.ApplicationPages
{
    public class WebAdminPageBase : Microsoft.SharePoint.WebControls.LayoutsPageBase
    {
        protected virtual bool RequireSiteAdministrator
        {
            get { return false; }
        }
    }
}

namespace Microsoft.SharePoint.WebPartPages
{
    public class WebPartPage : Page
    {
    }
}

namespace Microsoft.SharePoint.Utilities
{
    [Flags]
    public enum SPRedirectFlags
    {
        Default = 0
    }

    public static class SPUtility
    {
        // Redirects the response to url, relative to the current page.
        public static void Redirect(string url, SPRedirectFlags flags, HttpContext context)
        {
            context.Response.Redirect(url);
        }
    }
}

namespace Microsoft.SharePoint.Security
{
    // No permission is granted or checked by the stand-in.
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class SharePointPermissionAttribute : CodeAccessSecurityAttribute
    {
        public SharePointPermissionAttribute(SecurityAction action) : base(action)
        {
        }

        public bool ObjectModel { get; set; }

        public override IPermission CreatePermission()
        {
            return new SecurityPermission(PermissionState.None);
        }
    }
}
