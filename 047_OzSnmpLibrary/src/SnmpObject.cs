using System;
using System.Collections.Generic;
using System.IO;

namespace OzSnmpLibrary
{
	/// <summary>
	/// One BER value (tag, length, contents) of an SNMP message. The encoding is built when
	/// GetBerEncoding is called, so a sequence may still get children after it was added to
	/// its parent.
	/// </summary>
	public abstract class SnmpObject
	{
		protected int type;

		protected SnmpObject(int type)
		{
			this.type = type;
		}

		internal int Type
		{
			get { return type; }
		}

		public abstract object GetValue();

		protected abstract byte[] GetContents();

		public byte[] GetBerEncoding()
		{
			byte[] contents = GetContents();
			MemoryStream ber = new MemoryStream();
			ber.WriteByte((byte)type);
			WriteLength(ber, contents.Length);
			ber.Write(contents, 0, contents.Length);
			return ber.ToArray();
		}

		public override string ToString()
		{
			object value = GetValue();
			return value == null ? "" : value.ToString();
		}

		/// <summary>
		/// Short form below 128 (0x05), else 0x80 plus the count of length bytes (0x81 0xC8,
		/// 0x82 0x01 0x2C).
		/// </summary>
		static void WriteLength(Stream ber, int length)
		{
			if (length < 0x80)
			{
				ber.WriteByte((byte)length);
				return;
			}
			int count = length > 0xFFFFFF ? 4 : length > 0xFFFF ? 3 : length > 0xFF ? 2 : 1;
			ber.WriteByte((byte)(0x80 | count));
			for (int i = count - 1; i >= 0; i--)
			{
				ber.WriteByte((byte)(length >> (8 * i)));
			}
		}

		/// <summary>
		/// Reads the TLV starting at pos and moves pos past it. Constructed tags (bit 0x20)
		/// become sequences; the others become the SNMP type of their tag.
		/// </summary>
		internal static SnmpObject Decode(byte[] ber, ref int pos)
		{
			if (pos + 2 > ber.Length)
			{
				throw new FormatException("BER value truncated at " + pos);
			}
			int tag = ber[pos++];
			int length = ber[pos++];
			if (length > 0x80 && length <= 0x84)
			{
				int count = length & 0x7F;
				length = 0;
				for (int i = 0; i < count && pos < ber.Length; i++)
				{
					length = (length << 8) | ber[pos++];
				}
			}
			else if (length >= 0x80)
			{
				throw new FormatException(string.Format("Unsupported BER length byte 0x{0:X2}", length));
			}
			if (length < 0 || pos + length > ber.Length)
			{
				throw new FormatException(string.Format("BER length {0} exceeds the data at {1}", length, pos));
			}
			byte[] contents = new byte[length];
			Array.Copy(ber, pos, contents, 0, length);
			pos += length;

			if ((tag & 0x20) != 0)
			{
				SnmpSequence sequence = new SnmpSequence(tag);
				sequence.AddAll(contents);
				return sequence;
			}
			switch (tag)
			{
				case SnmpInteger.Tag:
					return new SnmpInteger((int)SnmpInteger.DecodeSigned(contents));
				case SnmpNull.Tag:
				case SnmpNull.NoSuchObject:
				case SnmpNull.NoSuchInstance:
				case SnmpNull.EndOfMibView:
					return new SnmpNull(tag);
				case SnmpOid.Tag:
					return new SnmpOid(contents);
				case SnmpIpAddress.Tag:
					return new SnmpIpAddress(contents);
				case SnmpUnsigned.Counter32:
				case SnmpUnsigned.Gauge32:
				case SnmpTimeTicks.Tag:
				case SnmpUnsigned.Counter64:
					return new SnmpUnsigned(tag, SnmpUnsigned.DecodeUnsigned(contents));
				default:
					// OCTET STRING, Opaque and anything unknown keep their bytes.
					return new SnmpOctetString(tag, contents);
			}
		}
	}
}
