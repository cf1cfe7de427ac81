using System;
using System.Web;
using System.Security.Permissions;
using Microsoft.SharePoint.Security;
using System.Configuration;

namespace Samples
{
    /// <summary>
    /// Moves requests to https when the web's "requiressl" property is "yes" in any case, and to
    /// http otherwise. Pages under _layouts are never redirected.
    /// </summary>
    [SharePointPermission(SecurityAction.InheritanceDemand, ObjectModel = true)]
    [AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [SharePointPermission(SecurityAction.LinkDemand, ObjectModel = true)]
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class SharePointSSLHttpModule : IHttpModule
    {
        private const string BASEURL_NOSSL = "BASEURL_NOSSL";
        private const string BASEURL_SSL = "BASEURL_SSL";
        private HttpApplication mApplication;
        private string baseURLNoSSL = null;
        private string baseURLWithSSL = null;

        public void Init(HttpApplication application)
        {
            application.PreRequestHandlerExecute += new EventHandler(PreRequest);

            // 
            // Remember the application
            //
            mApplication = application;

            //
            // Read the configuration file if a custom base url was specified
            //
            if (ConfigurationManager.AppSettings[BASEURL_NOSSL] != null)
            {
                baseURLNoSSL = ConfigurationManager.AppSettings[BASEURL_NOSSL];
            }
            if (ConfigurationManager.AppSettings[BASEURL_SSL] != null)
            {
                baseURLWithSSL = ConfigurationManager.AppSettings[BASEURL_SSL];
            }
        }
        public void PreRequest(object sender, EventArgs e)
        {
            HttpContext context = null;
            Microsoft.SharePoint.SPContext spContext = null;
            try
            {
                //
                // In the PreRequest event we obtain the SPContext and the property bag of the site.
                // If the property bag has a key called "requiressl" with a value of yes then any http
                // requests will be redirected to https and vice versa.
                //
                context = HttpContext.Current;
                spContext = Microsoft.SharePoint.SPContext.Current;

                if (spContext != null)
                {
                    if (spContext.Web != null)
                    {
                        bool requireSSL = false;
                        if (spContext.Web.Properties.ContainsKey("requiressl"))
                        {
                            // A missing key or any value other than "yes" means http. A null value
                            // throws here, and the catch lets the request through unredirected.
                            requireSSL = (spContext.Web.Properties["requiressl"].ToString().ToLower() == "yes");
                        }
                        //
                        // Abort if the requested URL matches "_layouts" ie: is an admin page
                        //
                        string pathAndQuery = context.Request.Url.PathAndQuery;
                        // Matches "_layouts" anywhere in the path or query, in any case. This
                        // keeps admin pages such as /_layouts/PropertyBag.aspx reachable over
                        // either scheme.
                        if (pathAndQuery.ToLower().Contains("_layouts")) return;

                        //
                        // Ok we have some work to do so redirect to https: if needed...
                        //
                        if (requireSSL & !context.Request.IsSecureConnection)
                        {
                            if (baseURLWithSSL != null)
                                context.Response.Redirect(baseURLWithSSL + pathAndQuery);
                            else
                                context.Response.Redirect("https://" + context.Request.Url.Host + pathAndQuery);
                            return;
                        }
                        //
                        // ... or redirect to http: if ssl is not required.
                        //
                        if (!requireSSL & context.Request.IsSecureConnection)
                        {
                            if (baseURLNoSSL != null)
                                context.Response.Redirect(baseURLNoSSL + pathAndQuery);
                            else 
                                context.Response.Redirect("http://" + context.Request.Url.Host + pathAndQuery);
                            return;
                        }
                    }
                }
            }
            catch
            {
                //
                // Ignore everything silently in case of problems.
                //
            }
        }
        
        public void Dispose()
        {
        }
    }
}
