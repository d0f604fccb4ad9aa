/*
 * Small helpers: tolerant reading of positional arguments, query-string building, and turning an
 * error Response into an exception.
 */
using System;
using System.Linq;
using System.Web;
using System.Collections.Specialized;
using System.Net;
using CaoProv.PELVITIA.SYNOTO.Manager;

namespace CaoProv.PELVITIA.SYNOTO
{
    static internal class Functions
    {
        /// <summary>
        /// A missing index, null or empty string all give defValue; anything else is cast directly,
        /// so a wrong type throws InvalidCastException.
        /// </summary>
        static internal T SafeGetArg<T>(object[] arr, int index, T defValue = default(T))
        {
            if (arr.Length > index)
            {
                var obj = arr[index];
                if (obj == null) { return defValue; }
                if (obj is string && string.IsNullOrEmpty((string)obj)) { return defValue; }
                return (T)obj;
            }
            else
            {
                return defValue;
            }
        }

        static internal string ToQueryString(NameValueCollection nvc)
        {
            // Keys and values are both URL-encoded, so $top with value 10 becomes %24top=10.
            return string.Join("&", Array.ConvertAll(nvc.AllKeys, key => string.Format("{0}={1}", HttpUtility.UrlEncode(key), HttpUtility.UrlEncode(nvc[key]))));
        }

        static internal Exception CreateErrorException(Response res)
        {
            return new HttpListenerException((int)res.StatusCode, res.Content);
        }
    }
}
