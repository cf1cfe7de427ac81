using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using PropertyBagFeatureSample.ApplicationPages;
using Samples;
using Xunit;

namespace Tests
{
    // The branches of the SSL module, in-process: these tests have no BASEURL settings,
    // so the request's own host is used for both directions.
    public class ModuleTests
    {
        static ModuleTests()
        {
            // As ASP.NET's host would, else System.Web can't redirect; the site's App_Data goes in the temporary folder.
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetTempPath());
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appId", "tests");
        }

        // A request of url, over https where url says so.
        private class Request : SimpleWorkerRequest
        {
            private readonly Uri uri;

            public Request(string url) : this(new Uri(url))
            {
            }

            private Request(Uri uri) : base(uri.AbsolutePath.TrimStart('/'), uri.Query.TrimStart('?'), TextWriter.Null)
            {
                this.uri = uri;
            }

            /// <summary>
            /// Overridden so that IsSecureConnection and Url.Host follow the given url.
            /// </summary>
            public override bool IsSecure()
            {
                return uri.Scheme == "https";
            }

            public override string GetServerName()
            {
                return uri.Host;
            }
        }

        [Theory]
        [InlineData("http://site/WebForm1.aspx?a=1", "YES", "https://site/WebForm1.aspx?a=1")]
        [InlineData("https://site/WebForm1.aspx?a=1", "no", "http://site/WebForm1.aspx?a=1")]
        [InlineData("https://site/_layouts/PropertyBag.aspx", "no", null)]
        public void RedirectsAsRequireSslSays(string url, string requireSSL, string expected)
        {
            // This first context only lets UpdateToPropertyBag find an SPContext to save the
            // value. A fresh context follows, so the module reads the saved bag as a new request
            // would.
            HttpContext.Current = new HttpContext(new Request(url));
            UpdateProperty.UpdateToPropertyBag("requiressl", requireSSL);
            HttpContext context = HttpContext.Current = new HttpContext(new Request(url));
            SharePointSSLHttpModule module = new SharePointSSLHttpModule();
            module.Init(new HttpApplication());
            module.PreRequest(null, EventArgs.Empty);
            // A null location means no redirect, as expected for _layouts pages.
            Assert.Equal(expected, context.Response.RedirectLocation);
        }
    }
}
