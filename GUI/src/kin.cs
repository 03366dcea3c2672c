using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace kin
{
    /// <summary>
    /// Settings file of [section] and key=value lines, read as UTF-8.
    /// </summary>
    public class INI
    {
        private Dictionary<string, string> values = new Dictionary<string, string>();

        public INI(string path)
        {
            string section = "";
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string s = line.Trim();
                if (s.StartsWith("[") && s.EndsWith("]"))
                    section = s.Substring(1, s.Length - 2).Trim();
                else if (s.Contains("="))
                    values[section + "\n" + s.Substring(0, s.IndexOf('=')).Trim()] = s.Substring(s.IndexOf('=') + 1).Trim();
            }
        }

        /// <summary>The value, or "" when the key is absent.</summary>
        public string ReadValue(string section, string key)
        {
            string value;
            return values.TryGetValue(section + "\n" + key, out value) ? value : "";
        }
    }

    public static class Tools
    {
        /// <summary>Plain text of RTF; text that is not RTF comes back unchanged.</summary>
        public static string GetTextFrom(string rtf)
        {
            if (!rtf.TrimStart().StartsWith("{\\rtf"))
                return rtf;
            using (RichTextBox box = new RichTextBox())
            {
                box.Rtf = rtf;
                return box.Text;
            }
        }

        /// <summary>RTF of plain text, line breaks written \par and non-ASCII characters \uN?.</summary>
        public static string GetRtfFrom(string text)
        {
            StringBuilder rtf = new StringBuilder("{\\rtf1 ");
            foreach (char c in text)
            {
                if (c == '\\' || c == '{' || c == '}')
                    rtf.Append('\\').Append(c);
                else if (c == '\n')
                    rtf.Append("\\par ");
                else if (c > 127)
                    rtf.Append("\\u").Append((short)c).Append('?');
                else
                    rtf.Append(c);
            }
            return rtf.Append('}').ToString();
        }
    }

    /// <summary>One point of one reactant in the results table.</summary>
    public class ResultItem
    {
        public double time;
        public double conc;
        public double rate;

        public ResultItem(double time, double conc, double rate)
        {
            this.time = time;
            this.conc = conc;
            this.rate = rate;
        }
    }
}
