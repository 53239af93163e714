/*
 * XML shapes for a test template. The request and the response both use TestTemplate as the root
 * element. The Order values fix the sequence of the child elements, and XmlSerializer requires
 * every member to have an Order once any member has one. The request nests a dst element that
 * holds the destination numbers.
 */
using System.Xml.Serialization;

namespace garviNia.TemplateDir
{
    [XmlRoot("TestTemplate")]
    public class TestTemplate_SendRequest
    {
        [XmlElement(Order=1)]
        public string action;
        [XmlElement(Order=2)]
        public string userName;
        [XmlElement(Order = 3)]
        public string password;
        [XmlElement(Order = 4)]
        public string textMessage;
        [XmlElement(Order = 5)]
        public string sender;
        [XmlElement(Order = 6)]
        public string receiver;
        [XmlElement(Order = 7)]
        public Dst dst;
    }

    [XmlRoot("TestTemplate")]
    public class TestTemplate_SendResponse
    {
        [XmlElement(Order = 1)]
        public string result;
        [XmlElement(Order = 2)]
        public string description;
    }

    [XmlRoot("dst")]
    [XmlType("HttpProvider.TestTemplate.Dst")]
    public class Dst
    {
        /// <summary>
        /// With XmlElement on an array, each number becomes its own num element directly inside
        /// dst, with no wrapper. For example, two numbers give two num elements in a row.
        /// </summary>
        [XmlElement(Order = 1)]
        public string[] num;
    }
}
