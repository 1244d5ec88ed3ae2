using System;
using System.Web;

namespace Evrolor.Zeiterfassung.Data.Interfaces
{
    public static class HyperlinkUtil
    {
        public static System.Uri AddAction(this System.Uri uri, HyperlinkAction action)
        {
            var builder = new UriBuilder(uri);
            var nv = HttpUtility.ParseQueryString(builder.Query);
            nv["action"] = action.ToString();
            builder.Query = nv.ToString();
            return builder.Uri;
        }
    }
}
