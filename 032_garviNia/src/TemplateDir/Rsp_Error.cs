/*
 * Maps an rsp element that has a status attribute and a child err element. The child's returncode
 * and desc are read from attributes.
 */
using System.Xml.Serialization;

namespace garviNia.TemplateDir
{
    [XmlRoot("rsp")]
    public class Rsp_Error
    {
        [XmlAttribute("status")]
        public string status;
        public err err;
    }

    public class err
    {
        [XmlAttribute("returncode")]
        public int returncode;
        [XmlAttribute("desc")]
        public string desc;
    }
}
