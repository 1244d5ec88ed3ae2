/*
 * Sets or replaces the action query parameter with the enum's name and keeps the other parameters;
 * for example, a.aspx?id=5 becomes a.aspx?id=5&action=X.
 */
using System;
using System.Web;

namespace Evrolor.Zeiterfassung.Data.Interfaces
{
    public static class HyperlinkUtil
    {
        public static System.Uri AddAction(this System.Uri uri, HyperlinkAction action)
        {
            var builder = new UriBuilder(uri);
            var queryCollection = HttpUtility.ParseQueryString(builder.Query);
            queryCollection["action"] = action.ToString();
            builder.Query = queryCollection.ToString();
            return builder.Uri;
        }
    }
}
