using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace OzSnmpLibrary
{
	/// <summary>
	/// INTEGER (0x02), minimal two's complement: 127 is 02 01 7F, 128 is 02 02 00 80, -1 is 02 01 FF.
	/// GetValue gives a boxed Int32.
	/// </summary>
	public class SnmpInteger : SnmpObject
	{
		internal const int Tag = 0x02;
		readonly int value;

		public SnmpInteger(int value) : base(Tag)
		{
			this.value = value;
		}

		public override object GetValue()
		{
			return value;
		}

		protected override byte[] GetContents()
		{
			List<byte> contents = new List<byte>();
			long v = value;
			do
			{
				contents.Insert(0, (byte)v);
				v >>= 8;
			}
			while (!(v == 0 && (contents[0] & 0x80) == 0) && !(v == -1 && (contents[0] & 0x80) != 0));
			return contents.ToArray();
		}

		/// <summary>
		/// Sign-extends from the first byte; longer forms than needed (02 02 00 05) are accepted.
		/// </summary>
		internal static long DecodeSigned(byte[] contents)
		{
			long v = contents.Length > 0 && (contents[0] & 0x80) != 0 ? -1 : 0;
			foreach (byte b in contents)
			{
				v = (v << 8) | b;
			}
			return v;
		}
	}

	/// <summary>
	/// Counter32 (0x41), Gauge32 (0x42), TimeTicks (0x43) and Counter64 (0x46): unsigned, so a
	/// value with the high bit set gets a leading 00 (43 03 00 83 9C).
	/// </summary>
	public class SnmpUnsigned : SnmpObject
	{
		internal const int Counter32 = 0x41;
		internal const int Gauge32 = 0x42;
		internal const int Counter64 = 0x46;
		readonly ulong value;

		internal SnmpUnsigned(int type, ulong value) : base(type)
		{
			this.value = value;
		}

		public override object GetValue()
		{
			return value;
		}

		protected override byte[] GetContents()
		{
			List<byte> contents = new List<byte>();
			ulong v = value;
			do
			{
				contents.Insert(0, (byte)v);
				v >>= 8;
			}
			while (v != 0);
			if ((contents[0] & 0x80) != 0)
			{
				contents.Insert(0, 0);
			}
			return contents.ToArray();
		}

		internal static ulong DecodeUnsigned(byte[] contents)
		{
			ulong v = 0;
			foreach (byte b in contents)
			{
				v = (v << 8) | b;
			}
			return v;
		}
	}

	/// <summary>
	/// TimeTicks (0x43, APPLICATION 3): hundredths of a second.
	/// </summary>
	public class SnmpTimeTicks : SnmpUnsigned
	{
		internal const int Tag = 0x43;

		public SnmpTimeTicks(int value) : base(Tag, (uint)value)
		{
		}
	}

	/// <summary>
	/// OCTET STRING (0x04). Text is carried as UTF-8.
	/// </summary>
	public class SnmpOctetString : SnmpObject
	{
		internal const int Tag = 0x04;
		readonly byte[] value;

		public SnmpOctetString(string value) : this(Tag, Encoding.UTF8.GetBytes(value ?? ""))
		{
		}

		internal SnmpOctetString(int type, byte[] value) : base(type)
		{
			this.value = value;
		}

		public override object GetValue()
		{
			return Encoding.UTF8.GetString(value);
		}

		protected override byte[] GetContents()
		{
			return value;
		}
	}

	/// <summary>
	/// NULL (0x05), and the v2c exceptions noSuchObject (0x80), noSuchInstance (0x81) and
	/// endOfMibView (0x82), which read as their names.
	/// </summary>
	public class SnmpNull : SnmpObject
	{
		internal const int Tag = 0x05;
		internal const int NoSuchObject = 0x80;
		internal const int NoSuchInstance = 0x81;
		internal const int EndOfMibView = 0x82;

		public SnmpNull() : base(Tag)
		{
		}

		internal SnmpNull(int type) : base(type)
		{
		}

		public override object GetValue()
		{
			switch (type)
			{
				case NoSuchObject: return "noSuchObject";
				case NoSuchInstance: return "noSuchInstance";
				case EndOfMibView: return "endOfMibView";
			}
			return null;
		}

		protected override byte[] GetContents()
		{
			return new byte[0];
		}
	}

	/// <summary>
	/// OBJECT IDENTIFIER (0x06). The first two arcs are packed as 40*X+Y, then every arc is
	/// written in base 128, high bit set on all but its last byte: 33355 is 82 84 4B.
	/// Reads as dotted text without a leading dot.
	/// </summary>
	public class SnmpOid : SnmpObject
	{
		internal const int Tag = 0x06;
		readonly uint[] arcs;

		public SnmpOid(string dotted) : base(Tag)
		{
			string[] parts = dotted.Trim().TrimStart('.').Split('.');
			if (parts.Length < 2)
			{
				throw new FormatException("An OID needs at least two arcs: " + dotted);
			}
			arcs = new uint[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				arcs[i] = uint.Parse(parts[i]);
			}
		}

		internal SnmpOid(byte[] contents) : base(Tag)
		{
			List<uint> list = new List<uint>();
			ulong arc = 0;
			foreach (byte b in contents)
			{
				arc = (arc << 7) | (uint)(b & 0x7F);
				if ((b & 0x80) != 0)
				{
					continue;
				}
				if (list.Count == 0)
				{
					uint first = arc < 40 ? 0u : arc < 80 ? 1u : 2u;
					list.Add(first);
					list.Add((uint)(arc - 40 * first));
				}
				else
				{
					list.Add((uint)arc);
				}
				arc = 0;
			}
			arcs = list.ToArray();
		}

		public override object GetValue()
		{
			return string.Join(".", Array.ConvertAll(arcs, a => a.ToString()));
		}

		protected override byte[] GetContents()
		{
			MemoryStream contents = new MemoryStream();
			WriteArc(contents, 40UL * arcs[0] + arcs[1]);
			for (int i = 2; i < arcs.Length; i++)
			{
				WriteArc(contents, arcs[i]);
			}
			return contents.ToArray();
		}

		static void WriteArc(Stream contents, ulong arc)
		{
			int shift = 0;
			while ((arc >> (shift + 7)) != 0)
			{
				shift += 7;
			}
			for (; shift > 0; shift -= 7)
			{
				contents.WriteByte((byte)(0x80 | ((arc >> shift) & 0x7F)));
			}
			contents.WriteByte((byte)(arc & 0x7F));
		}
	}

	/// <summary>
	/// IpAddress (0x40, APPLICATION 0): four octets.
	/// </summary>
	public class SnmpIpAddress : SnmpObject
	{
		internal const int Tag = 0x40;
		readonly byte[] address;

		public SnmpIpAddress(string dotted) : base(Tag)
		{
			address = IPAddress.Parse(dotted).GetAddressBytes();
		}

		internal SnmpIpAddress(byte[] contents) : base(Tag)
		{
			address = contents;
		}

		public override object GetValue()
		{
			return string.Join(".", Array.ConvertAll(address, b => b.ToString()));
		}

		protected override byte[] GetContents()
		{
			return address;
		}
	}

	/// <summary>
	/// SEQUENCE (0x30) or a PDU with its own tag (0xA0 GetRequest, 0xA2 GetResponse, 0xA4 v1
	/// Trap, 0xA7 v2 Trap). Built from bytes, it is a container of the TLVs found there, so
	/// the message itself is GetSnmpObjectAt(0).
	/// </summary>
	public class SnmpSequence : SnmpObject
	{
		internal const int Tag = 0x30;
		readonly List<SnmpObject> objects = new List<SnmpObject>();

		public SnmpSequence() : base(Tag)
		{
		}

		public SnmpSequence(int type) : base(type)
		{
		}

		public SnmpSequence(byte[] ber) : base(Tag)
		{
			AddAll(ber);
		}

		internal void AddAll(byte[] ber)
		{
			int pos = 0;
			while (pos < ber.Length)
			{
				objects.Add(Decode(ber, ref pos));
			}
		}

		public void AddSnmpObject(SnmpObject snmpObject)
		{
			objects.Add(snmpObject);
		}

		public SnmpObject GetSnmpObjectAt(int index)
		{
			return objects[index];
		}

		internal int Count
		{
			get { return objects.Count; }
		}

		public void SetType(int type)
		{
			this.type = type;
		}

		public override object GetValue()
		{
			return objects;
		}

		protected override byte[] GetContents()
		{
			MemoryStream contents = new MemoryStream();
			foreach (SnmpObject o in objects)
			{
				byte[] ber = o.GetBerEncoding();
				contents.Write(ber, 0, ber.Length);
			}
			return contents.ToArray();
		}

		public override string ToString()
		{
			return "{" + string.Join(", ", objects.ConvertAll(o => o.ToString()).ToArray()) + "}";
		}
	}
}
