/*
 * Declares onNewGatewayType, a delegate taking a gateway IP address as a string.
 */
using System.Media;
using System.Security.Principal;
using System.Security.AccessControl;

using System.Xml.XPath;


using System.Net.Sockets;
using System.Net.NetworkInformation;

using CyneTra;

namespace quareZo
{
	public delegate void onNewGatewayType(string gatewayIP);
}
