/*
 * Maps an rsp element with a status attribute and a sessionid child element.
 */
using System.Xml.Serialization;

namespace garviNia.TemplateDir
{
    [XmlRoot("rsp")]
    public class SessionId
    {
        [XmlAttribute("status")]
        public string status;
        public string sessionid;
    }
}
