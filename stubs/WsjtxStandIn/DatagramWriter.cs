// Part of the stand-in for WSJT-X (stubs/WsjtxStandIn): writes datagrams in the layout that
// FT8Countries' MessageDecoder reads, all big-endian. Not WSJT-X's code.
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace WsjtxStandIn
{
	/// <summary>
	/// Builds one datagram: the header, then each field in the order it is written.
	/// </summary>
	class DatagramWriter
	{
		readonly MemoryStream stream = new MemoryStream ();

		/// <summary>
		/// Starts with the magic ad bc cb da, schema 2 and the message type.
		/// </summary>
		internal DatagramWriter (int messageType)
		{
			stream.Write (new byte[] { 0xad, 0xbc, 0xcb, 0xda });
			writeInt (2);
			writeInt (messageType);
		}

		void writeBigEndian (byte[] bytes)
		{
			if (BitConverter.IsLittleEndian) {
				Array.Reverse (bytes);
			}
			stream.Write (bytes);
		}

		internal void writeInt (int value)
		{
			writeBigEndian (BitConverter.GetBytes (value));
		}

		internal void writeLong (long value)
		{
			writeBigEndian (BitConverter.GetBytes (value));
		}

		internal void writeDouble (double value)
		{
			writeBigEndian (BitConverter.GetBytes (value));
		}

		internal void writeBool (bool value)
		{
			stream.WriteByte (value ? (byte) 1 : (byte) 0);
		}

		/// <summary>
		/// The length, then the UTF-8 bytes; an empty string goes as a null string, length -1.
		/// </summary>
		internal void writeString (string value)
		{
			if (value == "") {
				writeInt (-1);
				return;
			}
			var bytes = Encoding.UTF8.GetBytes (value);
			writeInt (bytes.Length);
			stream.Write (bytes);
		}

		internal byte[] toArray ()
		{
			return stream.ToArray ();
		}

		/// <summary>
		/// The kinds of the fields after the id, in MessageDecoder's read order: s string, b bool,
		/// i int, l long, d double. Other types carry the id alone.
		/// </summary>
		static string fieldKinds (int messageType)
		{
			switch (messageType) {
				case 1:
					return "lssssbbbiisssbsb";
				case 2:
					return "biidissb";
				default:
					return "";
			}
		}

		/// <summary>
		/// One datagram from a line such as 2|WSJT-X|1|45000|-12|0.3|1234|~|CQ K1ABC FN42|0: the type,
		/// the id, then that type's fields. Throws FormatException or OverflowException for a line
		/// it cannot read.
		/// </summary>
		internal static byte[] fromLine (string line)
		{
			var fields = line.Split ('|');
			var messageType = int.Parse (fields [0], CultureInfo.InvariantCulture);
			var kinds = fieldKinds (messageType);
			if (fields.Length < 2 + kinds.Length) {
				throw new FormatException (string.Format ("type {0} needs {1} fields, the line has {2}", messageType, 2 + kinds.Length, fields.Length));
			}

			var writer = new DatagramWriter (messageType);
			writer.writeString (fields [1]);
			for (int i = 0; i < kinds.Length; i++) {
				var field = fields [i + 2];
				switch (kinds [i]) {
					case 's':
						writer.writeString (field);
						break;
					case 'b':
						writer.writeBool (int.Parse (field, CultureInfo.InvariantCulture) != 0);
						break;
					case 'i':
						writer.writeInt (int.Parse (field, CultureInfo.InvariantCulture));
						break;
					case 'l':
						writer.writeLong (long.Parse (field, CultureInfo.InvariantCulture));
						break;
					case 'd':
						writer.writeDouble (double.Parse (field, CultureInfo.InvariantCulture));
						break;
				}
			}
			return writer.toArray ();
		}
	}
}
