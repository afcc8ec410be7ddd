// Stand-in for the VTemplate template engine (no registry serves it): only what ConfigGen calls.
// It renders {$:name} and {$:a.b} (property, field or dictionary key), htmlencode="true" inside
// the braces, and <vt:foreach from="$list" item="x">...</vt:foreach> (nested). An unknown variable
// renders empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace VTemplate.Engine
{
    public class TemplateDocument
    {
        private static readonly Regex Token = new Regex(
            @"\{\$:(?<var>[\w.]+)(?<enc>\s+htmlencode=""true"")?\s*\}|<vt:foreach\s+from=""\$(?<from>[\w.]+)""\s+item=""(?<item>\w+)""\s*>|(?<end></vt:foreach>)",
            RegexOptions.IgnoreCase);

        private readonly string text;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public TemplateDocument(string fileName, Encoding encoding)
        {
            text = File.ReadAllText(fileName, encoding);
        }

        public void SetValue(string name, object value)
        {
            values[name] = value;
        }

        public void Render(TextWriter writer)
        {
            var matches = Token.Matches(text);
            int index = 0;
            int position = 0;
            RenderBlock(writer, matches, ref index, ref position, values, true);
        }

        // Writes text and tokens up to the matching </vt:foreach> (or the end), when write is set.
        private void RenderBlock(TextWriter writer, MatchCollection matches, ref int index, ref int position, Dictionary<string, object> scope, bool write)
        {
            while (index < matches.Count)
            {
                var m = matches[index++];
                if (write) writer.Write(text.Substring(position, m.Index - position));
                position = m.Index + m.Length;
                if (m.Groups["end"].Success)
                {
                    return;
                }
                if (m.Groups["var"].Success)
                {
                    var value = Convert.ToString(Resolve(scope, m.Groups["var"].Value));
                    if (write) writer.Write(m.Groups["enc"].Success ? WebUtility.HtmlEncode(value) : value);
                    continue;
                }
                var list = Resolve(scope, m.Groups["from"].Value) as IEnumerable;
                int bodyIndex = index, bodyPosition = position;
                bool any = false;
                if (write && list != null)
                {
                    foreach (var item in list)
                    {
                        index = bodyIndex;
                        position = bodyPosition;
                        var inner = new Dictionary<string, object>(scope);
                        inner[m.Groups["item"].Value] = item;
                        RenderBlock(writer, matches, ref index, ref position, inner, true);
                        any = true;
                    }
                }
                if (!any)
                {
                    RenderBlock(writer, matches, ref index, ref position, scope, false);
                }
            }
            if (write) writer.Write(text.Substring(position));
            position = text.Length;
        }

        private static object Resolve(Dictionary<string, object> scope, string expression)
        {
            var parts = expression.Split('.');
            object value;
            scope.TryGetValue(parts[0], out value);
            for (int i = 1; i < parts.Length && value != null; i++)
            {
                var type = value.GetType();
                var property = type.GetProperty(parts[i]);
                var field = type.GetField(parts[i]);
                var dictionary = value as IDictionary;
                value = property != null ? property.GetValue(value, null)
                    : field != null ? field.GetValue(value)
                    : dictionary != null && dictionary.Contains(parts[i]) ? dictionary[parts[i]]
                    : null;
            }
            return value;
        }
    }
}
