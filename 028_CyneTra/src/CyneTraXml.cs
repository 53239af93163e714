using System;
using System.Xml;
using System.Collections;
using System.ServiceProcess;

namespace CyneTra
{
    /// <summary>
    /// Xml Helper functions
    /// </summary>
    public class CyneTraXml
    {
        public static void GetChildNodeNames(XmlNode inXmlNode, Hashtable outNameList)
        {
            int i, n = inXmlNode.ChildNodes.Count;

            for (i=0; i<n; i++)
            {
                string name = inXmlNode.ChildNodes[i].Name;

                // Only the first child with a given name is recorded.
                if (!outNameList.ContainsKey(name))
                    outNameList.Add(name, i);
            }
        }

        /// <summary>
        /// Entire xml node value
        /// </summary>
        public static string GetNodeVal(XmlNode inXmlNode, string defaultVal)
        {
            if (inXmlNode == null)
                return defaultVal;
            return inXmlNode.InnerText;
        }

        /// <summary>
        /// Given <tag/> XmlTextReader has read the '<' and 't' so far
        /// </summary>
        public static string ReadTextValue(XmlTextReader reader)
        {
            // Advances one node; if the element is empty or starts with a child, an empty string
            // is returned.
            reader.Read();
            if (reader.NodeType != XmlNodeType.Text)
                return "";
            return reader.Value;
        }

        /// <summary>
        /// Parse namespace, name, and attributes
        /// </summary>
        public static void ParseNodeElement(XmlTextReader reader, ref string namespaceUri, ref string name, ref ozHashtable attributes)
        {
            namespaceUri = reader.NamespaceURI;
            name = reader.Name;
            // Only a colon after the first character counts as a prefix separator; the local name
            // is kept.
            int colInx = name.IndexOf(':');
            if (colInx > 0) name = name.Substring(colInx+1);

            attributes = new ozHashtable();
            if (reader.HasAttributes)
            {
                int n = reader.AttributeCount;

                for (int i = 0; i < n; i++)
                {
                    // Moving to attributes leaves the reader on the last attribute, not the
                    // element.
                    reader.MoveToAttribute(i);
                    attributes.Add(reader.Name, reader.Value);
                }
            }
        }

        /// <summary>
        /// Encode &, <, and similar symbol in given strings
        /// </summary>
        public static string XmlEncode(string input)
        {
            // Ampersand must be replaced first; done later it would re-escape the entities added
            // by the other replacements. Null input throws.
            return input.Replace("&", "&amp;")
                .Replace("<", "&lt;")
                .Replace(">", "&gt;")
                .Replace("'", "&apos;")
                .Replace("\"", "&quot;")
                .Replace("æ", "&#230;")
                .Replace("Æ", "&#198;")
                .Replace("ø", "&#248;")
                .Replace("Ø", "&#216;")
                .Replace("å", "&#229;")
                .Replace("Å", "&#197;");
        }

    }
}
