using System;
using System.Text;
using System.Collections.Generic;

namespace Gene
{
    /// <summary>
    /// A request of the game's API: its variables are sent URL-encoded (key=value&amp;...).
    /// </summary>
    public class GeneRequestParam : Prirerex.RequestWWWParam
    {
        Dictionary<string, string> _variable = new Dictionary<string, string>();

        public GeneRequestParam(string url) : base(url)
        {
        }

        /// <summary>
        /// The variables sent with the request, by name.
        /// </summary>
        public Dictionary<string, string> GetVariable()
        {
            return _variable;
        }

        public override string GetRequestString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var v in _variable)
            {
                if (sb.Length > 0)
                    sb.Append('&');
                sb.Append(Uri.EscapeDataString(v.Key));
                sb.Append('=');
                sb.Append(Uri.EscapeDataString(v.Value ?? string.Empty));
            }
            return sb.ToString();
        }
    }
}
