/*
 * Decodes a received trap datagram into v1-style fields held as text. A v1 Trap-PDU gives them by
 * position. For an SNMPv2-Trap-PDU the bindings are loaded first, and the fields are then looked
 * up by OID and split from snmpTrapOID. Every field starts as "", so a part that is absent reads
 * as empty. The getters return the stored values unchanged.
 */
using System;

namespace OzSnmpLibrary
{
	/// <summary>
	/// A received trap datagram: v1 (Trap-PDU 0xA4) or v2c (SNMPv2-Trap-PDU 0xA7). A v2c trap
	/// gets its enterprise, agent address and trap codes from its bindings the way RFC 3584
	/// maps them to v1.
	/// </summary>
	public class SnmpTrap : SnmpVarBindList
	{
		/// <summary>
		/// Looked up by exact dotted text without a leading dot, the form SnmpOid.GetValue
		/// produces.
		/// </summary>
		const string SysUpTime = "1.3.6.1.2.1.1.3.0";
		const string SnmpTrapOid = "1.3.6.1.6.3.1.1.4.1.0";
		const string SnmpTrapEnterprise = "1.3.6.1.6.3.1.1.4.3.0";
		const string SnmpTrapAddress = "1.3.6.1.6.3.18.1.3.0";
		/// <summary>
		/// A trap OID directly under this prefix is a generic trap.
		/// </summary>
		const string SnmpTraps = "1.3.6.1.6.3.1.1.5";

		readonly int version;
		readonly string oid = "";
		readonly string agentAddress = "";
		readonly string gtc = "";
		readonly string stc = "";
		readonly string timeStamp = "";

		public SnmpTrap(byte[] pdu)
		{
			// A sequence built from bytes is a container of the TLVs found there, so index 0 is
			// the message itself.
			SnmpSequence message = (SnmpSequence)new SnmpSequence(pdu).GetSnmpObjectAt(0);
			// Index 0 of the message is the version and index 1 is the community, which is not
			// kept; index 2 is the PDU.
			version = (int)message.GetSnmpObjectAt(0).GetValue();
			SnmpSequence trap = (SnmpSequence)message.GetSnmpObjectAt(2);
			if (trap.Type == 0xA4)
			{
				// Trap-PDU order: enterprise, agent-addr, generic-trap, specific-trap, time-stamp,
				// then the bindings.
				oid = trap.GetSnmpObjectAt(0).ToString();
				agentAddress = trap.GetSnmpObjectAt(1).ToString();
				gtc = trap.GetSnmpObjectAt(2).ToString();
				stc = trap.GetSnmpObjectAt(3).ToString();
				timeStamp = trap.GetSnmpObjectAt(4).ToString();
				AddVarBinds((SnmpSequence)trap.GetSnmpObjectAt(5));
				return;
			}
			if (trap.Type != 0xA7)
			{
				throw new FormatException(string.Format("PDU 0x{0:X2} is not a trap", trap.Type));
			}
			// SNMPv2-Trap-PDU order is request-id, error-status, error-index, then the bindings at
			// index 3.
			AddVarBinds((SnmpSequence)trap.GetSnmpObjectAt(3));
			timeStamp = GetValue(SysUpTime) ?? "";
			agentAddress = GetValue(SnmpTrapAddress) ?? "";
			string trapOid = GetValue(SnmpTrapOid);
			// Without the snmpTrapOID binding, oid, gtc and stc stay "".
			if (trapOid == null)
			{
				return;
			}
			// The last arc becomes the specific code. For example, SnmpTraps + ".3" gives stc "3",
			// and then gtc "2" below.
			int last = trapOid.LastIndexOf('.');
			string prefix = trapOid.Substring(0, last);
			stc = trapOid.Substring(last + 1);
			if (prefix == SnmpTraps)
			{
				// coldStart(1) .. egpNeighborLoss(6) are the generic traps 0 .. 5.
				gtc = (int.Parse(stc) - 1).ToString();
				stc = "0";
				// Generic traps take their enterprise from the snmpTrapEnterprise binding, else
				// from SnmpTraps.
				oid = GetValue(SnmpTrapEnterprise) ?? SnmpTraps;
				return;
			}
			// Enterprise-specific: "E.0.5" gives oid "E" and stc "5", and "E.5" gives the same.
			gtc = "6";
			oid = prefix.EndsWith(".0") ? prefix.Substring(0, prefix.Length - 2) : prefix;
		}

		public int GetVersion()
		{
			return version;
		}

		public string GetOid()
		{
			return oid;
		}

		public string GetAgentAddress()
		{
			return agentAddress;
		}

		public string GetGtc()
		{
			return gtc;
		}

		public string GetStc()
		{
			return stc;
		}

		public string GetTimeStamp()
		{
			return timeStamp;
		}
	}
}
