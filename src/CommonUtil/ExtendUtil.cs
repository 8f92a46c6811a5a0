/*
 * Static helpers that test for null or an empty string, and URL-decode a string through
 * HttpUtility with a fallback encoding.
 */
using System.Text;
using System.Web;

namespace CommonUtil
{
    public class ExtendUtil
    {
        public static bool IsNull(object obj)
        {
            return obj == null;
        }

        public static bool IsNullOrEmpty(string str)
        {
            return string.IsNullOrEmpty(str);
        }

        /// <summary>
        /// URL解码，编码为空时用UTF-8
        /// </summary>
        public static string ToUrlDecode(string str, Encoding encoding)
        {
            return HttpUtility.UrlDecode(str, encoding ?? Encoding.UTF8);
        }
    }
}
