/*
 * Drives the running site over real HTTP and HTTPS, as a browser would, and checks the pages'
 * HTML, status codes and redirect targets. Post first fetches a page to copy its hidden ASP.NET
 * fields, then posts them back with the fields a test names, which is how each button or grid
 * command is fired. Every test reads and writes the site's one property bag, so a property set by
 * one test stays for the others until deleted.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    // The editor pages, WebForm1 and the SSL module as a user runs them, on the site that ./site test starts.
    public class SiteTests
    {
        private const string Http = "http://127.0.0.1:8080", Https = "https://127.0.0.1:8443";
        private const string List = "/_layouts/PropertyBag.aspx";

        /// <summary>
        /// With redirects not followed, a test sees each 302 and its Location header instead of the
        /// page it leads to.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient(new HttpClientHandler
        {
            AllowAutoRedirect = false,
            ServerCertificateCustomValidationCallback = delegate { return true; }
        });

        private static HttpResponseMessage Get(string url)
        {
            // Blocks until the response arrives, so each test runs its steps in order.
            return Client.GetAsync(url).Result;
        }

        private static string Page(string url)
        {
            HttpResponseMessage response = Get(url);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return response.Content.ReadAsStringAsync().Result;
        }

        // The table of properties on the list page.
        private static string Properties()
        {
            // Singleline lets the match span lines, and the greedy pattern runs from the first
            // table to the last.
            return Regex.Match(Page(Http + List), "<table.*</table>", RegexOptions.Singleline).Value;
        }

        // Posts the page's form back with its hidden fields and the given name=value fields.
        private static HttpResponseMessage Post(string url, params string[] fields)
        {
            // Only fields named with a leading double underscore are copied, such as the view
            // state, with HTML entities decoded so the server gets back the exact values it sent.
            Dictionary<string, string> form = Regex.Matches(Page(url), "name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\"").Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            foreach (string field in fields)
            {
                // Only the text up to a second '=' is kept, so "a=b=c" sets a to "b"; a given
                // field replaces any copied field of the same name.
                form[field.Split('=')[0]] = field.Split('=')[1];
            }
            return Client.PostAsync(url, new FormUrlEncodedContent(form)).Result;
        }

        private static string Location(HttpResponseMessage response)
        {
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            return response.Headers.Location.ToString();
        }

        private static string Update(string name, string value, string button = "buttonOK=OK")
        {
            // The OK button is posted unless another is given, and the result is where the page
            // redirects.
            return Location(Post(Http + "/_layouts/UpdateProperty.aspx", "propertyNameTextBox=" + name, "propertyValueTextBox=" + value, button));
        }

        private static string Delete(string name, string button = "buttonOK=OK")
        {
            return Location(Post(Http + "/_layouts/DeleteProperty.aspx", "propertyNameTextBox=" + name, button));
        }

        [Fact]
        public void PropertyBagListsThePropertiesAndItsButtonsGoToTheEditPages()
        {
            Update("colour", "blue");
            Assert.Contains("<td>colour</td><td>blue</td>", Properties());
            // OK and Update on the list page both lead to the same editor.
            Assert.Equal("/_layouts/UpdateProperty.aspx", Location(Post(Http + List, "buttonOK=OK")));
            Assert.Equal("/_layouts/UpdateProperty.aspx", Location(Post(Http + List, "buttonUpdate=Update")));
            Assert.Equal("/_layouts/DeleteProperty.aspx", Location(Post(Http + List, "buttonDelete=Delete")));
        }

        [Fact]
        public void UpdatePropertyAddsOrReplacesAndCancelChangesNothing()
        {
            Assert.Equal(List, Update("size", "10"));
            Assert.Equal(List, Update("size", "12"));
            Assert.Equal(List, Update("size", "14", "buttonCancel=Cancel"));
            string properties = Properties();
            // Exactly one row after two saves shows the second replaced the first and did not add
            // another.
            Assert.Single(Regex.Matches(properties, "<td>size</td>"));
            Assert.Contains("<td>size</td><td>12</td>", properties);
        }

        [Fact]
        public void DeletePropertyRemovesTheNameAndAnUnknownNameChangesNothing()
        {
            Update("weight", "5");
            Assert.Equal(List, Delete("weight", "buttonCancel=Cancel"));
            Assert.Contains("<td>weight</td>", Properties());
            Assert.Equal(List, Delete("weight"));
            string before = Properties();
            Assert.DoesNotContain("<td>weight</td>", before);
            Assert.Equal(List, Delete("nothere"));
            // An identical table shows deleting an unknown name left every property as it was.
            Assert.Equal(before, Properties());
        }

        [Fact]
        public void WebForm1CommandsReachTheirHandlers()
        {
            // Climbs four levels from the test output folder to the log the started site writes.
            string log = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "../../../../.run/mono.log");
            // Only text written after this length is compared, so earlier runs' log lines are
            // ignored.
            int before = File.ReadAllText(log).Length;
            Assert.Contains("<td>aaa</td><td>bbb</td>", Page(Http + "/WebForm1.aspx"));
            foreach (string command in new[] { "Select", "Update", "Delete" })
            {
                // The argument names the command and row, so "Update$0" is the Update command on
                // row 0.
                HttpResponseMessage response = Post(Http + "/WebForm1.aspx", "__EVENTTARGET=GridView1", "__EVENTARGUMENT=" + command + "$0");
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            }
            // Select writes nothing to the log, so only two lines are expected.
            Assert.Equal("Updating\nDeleting\n", File.ReadAllText(log).Substring(before));
        }

        [Fact]
        public void RequireSslMovesSitePagesBetweenHttpAndHttps()
        {
            Update("requiressl", "yes");
            Assert.Equal(Https + "/WebForm1.aspx?a=1", Location(Get(Http + "/WebForm1.aspx?a=1")));
            Assert.Contains("aaa", Page(Https + "/WebForm1.aspx?a=1"));
            // The list page under _layouts is still served over HTTP while SSL is required.
            Assert.Contains("gridView1", Page(Http + List));
            Update("requiressl", "no");
            Assert.Equal(Http + "/WebForm1.aspx?a=1", Location(Get(Https + "/WebForm1.aspx?a=1")));
            Delete("requiressl");
            Assert.Contains("aaa", Page(Http + "/WebForm1.aspx"));
            // With the property deleted, HTTPS is still moved to HTTP, as with "no".
            Assert.Equal(Http + "/WebForm1.aspx", Location(Get(Https + "/WebForm1.aspx")));
        }
    }
}
