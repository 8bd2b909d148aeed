// Stands in for Silverlight's System.Windows.Browser ScriptableMemberAttribute, ScriptableTypeAttribute and HttpUtility.
using System.Net;

namespace System.Windows.Browser
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event, AllowMultiple = false)]
    public sealed class ScriptableMemberAttribute : Attribute
    {
        public string ScriptAlias { get; set; }

        public bool EnableCreateableTypes { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = false)]
    public sealed class ScriptableTypeAttribute : Attribute
    {
    }

    public static class HttpUtility
    {
        public static string UrlEncode(string url)
        {
            return WebUtility.UrlEncode(url);
        }

        public static string UrlDecode(string url)
        {
            return WebUtility.UrlDecode(url);
        }

        public static string HtmlEncode(string html)
        {
            return WebUtility.HtmlEncode(html);
        }

        public static string HtmlDecode(string html)
        {
            return WebUtility.HtmlDecode(html);
        }
    }
}
