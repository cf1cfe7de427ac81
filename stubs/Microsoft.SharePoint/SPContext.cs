// Stand-in for SharePoint's object model (not SharePoint): a site of one web whose property bag
// is kept in the site's App_Data/PropertyBag.txt, read anew for each request.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Web;

namespace Microsoft.SharePoint
{
    public class SPContext
    {
        // The context of the current web request; none outside a request.
        public static SPContext Current
        {
            get
            {
                HttpContext context = HttpContext.Current;
                if (context == null)
                {
                    return null;
                }
                if (context.Items[typeof(SPContext)] == null)
                {
                    context.Items[typeof(SPContext)] = new SPContext();
                }
                return (SPContext)context.Items[typeof(SPContext)];
            }
        }

        public SPWeb Web { get; } = new SPWeb();
    }

    public class SPWeb
    {
        /// <summary>
        /// Nothing reads this flag in the stub. SharePoint uses it to allow updates on requests
        /// without security validation.
        /// </summary>
        public bool AllowUnsafeUpdates { get; set; }

        public SPPropertyBag Properties { get; } = new SPPropertyBag();

        // The web has no settings of its own to save beside its property bag.
        public void Update()
        {
        }
    }

    // Like SharePoint's, a StringDictionary: keys are kept lower-case.
    public class SPPropertyBag : StringDictionary
    {
        private static string FileName
        {
            get { return Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data", "PropertyBag.txt"); }
        }

        public SPPropertyBag()
        {
            if (File.Exists(FileName))
            {
                foreach (string line in File.ReadAllLines(FileName))
                {
                    string[] pair = line.Split('=');
                    Add(Uri.UnescapeDataString(pair[0]), Uri.UnescapeDataString(pair[1]));
                }
            }
        }

        public void Update()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            using (StreamWriter writer = new StreamWriter(FileName))
            {
                foreach (string key in Keys)
                {
                    writer.WriteLine(Uri.EscapeDataString(key) + "=" + Uri.EscapeDataString(this[key]));
                }
            }
        }
    }
}
