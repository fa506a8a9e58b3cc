// Stand-in for the SharePoint server assembly, which can't be had here: only the members SytaRo uses.
using System;
using System.Web;

namespace Microsoft.SharePoint.Utilities
{
    public static class SPEncode
    {
        public static string HtmlEncode(string s)
        {
            return HttpUtility.HtmlEncode(s);
        }
    }
}

namespace Microsoft.SharePoint.WebPartPages
{
    public enum Storage { Personal }

    public class FriendlyNameAttribute : Attribute
    {
        public FriendlyNameAttribute(string name) { }
    }

    public class WebPartStorageAttribute : Attribute
    {
        public WebPartStorageAttribute(Storage storage) { }
    }
}
