/*
 * Serializable routing rule: a position, name and user, keyword, recipient, operator and
 * originator filters that start as "ANY", a direction, a mode and a cost.
 */
using System.Runtime.Serialization;

namespace CyvaRix
{
	[DataContract(Namespace = Const.Namespace)]
	public class RouteEntry
	{
		[DataMember] public int Position = 0;
		[DataMember] public string Name = string.Empty;
		[DataMember] public string Username = string.Empty;
		[DataMember] public string Keyword = "ANY";
		[DataMember] public string Recipient = "ANY";
		[DataMember] public string Operator = "ANY";
		[DataMember] public string Originator = "ANY";
		[DataMember] public RouteDirection Direction;
		[DataMember] public RouteMode Mode;
		[DataMember] public double Cost = 0.0;

		public RouteEntry() { }
	}
}
