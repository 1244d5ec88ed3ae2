/*
 * Extension method that returns a new Uri with its action query parameter set to the enum value's
 * name. It replaces any existing action value and keeps the other query parameters.
 */
using System;
using System.Collections.Specialized;
using System.Net.Mail;
using System.Web;

namespace Evrolor.Common.Core.Zeiterfassung.Interfaces
{
    public static class HyperlinkUtil
    {
        public static Uri AddAction(this Uri uri, HyperlinkAction action)
        {
            UriBuilder builder = new UriBuilder(uri);

            NameValueCollection queryCollection = HttpUtility.ParseQueryString(builder.Query);
            queryCollection["action"] = action.ToString();
            builder.Query = queryCollection.ToString();
            return builder.Uri;
        }
    }
}
