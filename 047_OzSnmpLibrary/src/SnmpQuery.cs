using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace OzSnmpLibrary
{
	/// <summary>
	/// The variable bindings of a received PDU, looked up by dotted OID.
	/// </summary>
	public abstract class SnmpVarBindList
	{
		readonly List<KeyValuePair<string, SnmpObject>> varBinds = new List<KeyValuePair<string, SnmpObject>>();

		protected void AddVarBinds(SnmpSequence list)
		{
			for (int i = 0; i < list.Count; i++)
			{
				SnmpSequence varBind = (SnmpSequence)list.GetSnmpObjectAt(i);
				varBinds.Add(new KeyValuePair<string, SnmpObject>(varBind.GetSnmpObjectAt(0).ToString(), varBind.GetSnmpObjectAt(1)));
			}
		}

		protected SnmpObject Find(string oid)
		{
			foreach (KeyValuePair<string, SnmpObject> varBind in varBinds)
			{
				if (varBind.Key == oid)
				{
					return varBind.Value;
				}
			}
			return null;
		}

		public bool ContainsKey(string oid)
		{
			return Find(oid) != null;
		}

		/// <summary>
		/// The value as text: a number, a string, a dotted OID or address, "" for NULL. Null when
		/// the OID is not bound.
		/// </summary>
		public string GetValue(string oid)
		{
			SnmpObject value = Find(oid);
			return value == null ? null : value.ToString();
		}

		/// <summary>
		/// One "oid = value" line per binding.
		/// </summary>
		public virtual string GetVarList()
		{
			StringBuilder list = new StringBuilder();
			foreach (KeyValuePair<string, SnmpObject> varBind in varBinds)
			{
				list.AppendFormat("{0} = {1}", varBind.Key, varBind.Value).AppendLine();
			}
			return list.ToString();
		}
	}

	/// <summary>
	/// The bindings of a GetResponse. When the agent reports an error (v1 noSuchName for an
	/// unknown OID) the bindings are left out and the error is the var list.
	/// </summary>
	public class SnmpResponse : SnmpVarBindList
	{
		static readonly string[] ErrorNames = { "noError", "tooBig", "noSuchName", "badValue", "readOnly", "genErr" };
		readonly int errorStatus;
		readonly int errorIndex;

		internal SnmpResponse(SnmpSequence pdu)
		{
			errorStatus = (int)pdu.GetSnmpObjectAt(1).GetValue();
			errorIndex = (int)pdu.GetSnmpObjectAt(2).GetValue();
			if (errorStatus == 0)
			{
				AddVarBinds((SnmpSequence)pdu.GetSnmpObjectAt(3));
			}
		}

		public override string GetVarList()
		{
			if (errorStatus == 0)
			{
				return base.GetVarList();
			}
			string name = errorStatus < ErrorNames.Length ? ErrorNames[errorStatus] : errorStatus.ToString();
			return string.Format("error: {0} (index {1})", name, errorIndex);
		}
	}

	/// <summary>
	/// Sends SNMP GET requests to one agent over UDP.
	/// </summary>
	public class SnmpQuery
	{
		const int Timeout = 1000;
		const int Retries = 2;
		static readonly Random RequestIds = new Random();

		readonly string host;
		readonly int port;
		readonly int version;

		/// <param name="version">0 for SNMPv1, 1 for SNMPv2c</param>
		public SnmpQuery(string host, int port, int version)
		{
			this.host = host;
			this.port = port;
			this.version = version;
		}

		/// <summary>
		/// Sends a GetRequest for the OID and waits for the matching GetResponse, asking again
		/// after each second without one. Null when no answer comes (host down, wrong community).
		/// </summary>
		public SnmpResponse SnmpGet(string oid, string community)
		{
			int requestId;
			lock (RequestIds)
			{
				requestId = RequestIds.Next(1, int.MaxValue);
			}
			SnmpSequence message = new SnmpSequence();
			SnmpSequence pdu = new SnmpSequence(0xA0);
			SnmpSequence varBindList = new SnmpSequence();
			SnmpSequence varBind = new SnmpSequence();
			message.AddSnmpObject(new SnmpInteger(version));
			message.AddSnmpObject(new SnmpOctetString(community));
			message.AddSnmpObject(pdu);
			pdu.AddSnmpObject(new SnmpInteger(requestId));
			pdu.AddSnmpObject(new SnmpInteger(0));
			pdu.AddSnmpObject(new SnmpInteger(0));
			pdu.AddSnmpObject(varBindList);
			varBindList.AddSnmpObject(varBind);
			varBind.AddSnmpObject(new SnmpOid(oid));
			varBind.AddSnmpObject(new SnmpNull());
			byte[] request = message.GetBerEncoding();

			IPAddress address = Array.Find(Dns.GetHostAddresses(host), a => a.AddressFamily == AddressFamily.InterNetwork);
			IPEndPoint agent = new IPEndPoint(address, port);
			using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
			{
				socket.Bind(new IPEndPoint(IPAddress.Any, 0));
				byte[] buffer = new byte[65535];
				for (int attempt = 0; attempt <= Retries; attempt++)
				{
					socket.SendTo(request, agent);
					DateTime until = DateTime.UtcNow.AddMilliseconds(Timeout);
					int wait;
					while ((wait = (int)(until - DateTime.UtcNow).TotalMilliseconds) > 0 && socket.Poll(wait * 1000, SelectMode.SelectRead))
					{
						EndPoint from = new IPEndPoint(IPAddress.Any, 0);
						int received;
						try
						{
							received = socket.ReceiveFrom(buffer, ref from);
						}
						catch (SocketException)
						{
							// An ICMP port unreachable from an earlier send.
							continue;
						}
						SnmpResponse response = Parse(buffer, received, requestId);
						if (response != null)
						{
							return response;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The response in a datagram, or null when it is not the answer to this request.
		/// </summary>
		static SnmpResponse Parse(byte[] buffer, int length, int requestId)
		{
			try
			{
				byte[] datagram = new byte[length];
				Array.Copy(buffer, datagram, length);
				SnmpSequence message = (SnmpSequence)new SnmpSequence(datagram).GetSnmpObjectAt(0);
				SnmpSequence pdu = (SnmpSequence)message.GetSnmpObjectAt(2);
				return (int)pdu.GetSnmpObjectAt(0).GetValue() == requestId ? new SnmpResponse(pdu) : null;
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
