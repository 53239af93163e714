/*
 * Maps an XML rsp element, taking its status attribute and its inner text.
 */
using System.Xml.Serialization;

namespace garviNia.TemplateDir
{
    [XmlRoot("rsp")]
    public class Rsp
    {
        [XmlAttribute("status")]
        public string status;
        [XmlText]
        public string response;

    }
}
