/*
 * Parses one received datagram, held in a byte buffer, into a message. Every read helper advances
 * the shared cursor nextByte, so decode must read the header and then the payload fields in
 * exactly the order they were written. The header is four marker bytes, a schema version and a
 * message type. Numbers arrive big-endian and are byte-reversed on little-endian hosts, and
 * strings are length-prefixed. Status, Decode and Close payloads become message objects; the other
 * known types are only logged.
 */
using System;
using System.Linq;

namespace FT8Countries
{
	class MessageDecoder
	{
		/// <summary>
		/// rData may be larger than the datagram; byteCount is how many of its bytes are valid.
		/// </summary>
		internal byte[] rData;
		internal int byteCount;
		int schemaVersion;
		int messageType;
		/// <summary>
		/// Read position in rData, shared by all the next* helpers; it starts at zero and is never
		/// reset, so a second decode call continues where the first stopped.
		/// </summary>
		internal int nextByte = 0;
		
		internal MessageDecoder(byte[] rData, int byteCount)
		{
			this.rData = rData;
			this.byteCount = byteCount;
		}

		byte[] nextFour ()
		{
			byte[] bytesFour = new byte[4];
			for (int i = 0; i < 4; i++) {
				bytesFour [i] = rData [nextByte++];
			}

			return bytesFour;
		}

		double nextDouble ()
		{
			var bytes = new byte[8];
			for (var i = 0; i < 8; i++) {
				bytes [i] = rData [nextByte++];
			}

			// The wire order is big-endian, so on little-endian hosts the eight bytes are reversed
			// before conversion.
			if (BitConverter.IsLittleEndian) {
				Array.Reverse (bytes);
			}
			return BitConverter.ToDouble (bytes, 0);
		}

		string nextString ()
		{
			if (!(byteCount > nextByte)) {
				Console.WriteLine ("nextString when byteCount is {0} and nextByte is {1}", byteCount, nextByte);
				return "";
			}

			// A 32-bit length prefix comes before the string bytes; a length of -1 yields an empty
			// string.
			var len = nextInt ();
			if (len == -1) {
				return "";
			}

			// The length is checked against both byteCount and the buffer size. An out-of-range
			// length moves the cursor to byteCount, so any later nextString call returns empty at
			// the first check.
			var available = Math.Min (byteCount, rData.Length) - nextByte;
			if (len < 0 || len > available) {
				Console.WriteLine ("nextString length {0} does not fit, {1} bytes left", len, available);
				nextByte = byteCount;
				return "";
			}

			var str = StringHelperClass.NewString (rData, nextByte, len);
			nextByte += len;
			return str;
		}

		int nextInt ()
		{
			var bytes = nextFour ();
			// For example, bytes 00 00 00 05 become 05 00 00 00 on a little-endian host, giving 5.
			if (BitConverter.IsLittleEndian) {
				Array.Reverse (bytes);
			}
			return BitConverter.ToInt32 (bytes, 0);
		}

		long nextLong ()
		{
			var bytes = new byte[8];
			for (var i = 0; i < 8; i++) {
				bytes [i] = rData [nextByte++];
			}

			if (BitConverter.IsLittleEndian) {
				Array.Reverse (bytes);
			}
			return BitConverter.ToInt64 (bytes, 0);
		}

		bool nextBool ()
		{
			return rData [nextByte++] != 0;
		}

		int nextTime ()
		{
			return nextInt ();
		}

		QDecodeMessage parseDecode ()
		{
			// The field order must match the wire layout; swapping two reads misaligns every later
			// field.
			string id = nextString ();
			var newDecode = nextBool ();
			int decodeTime = nextTime ();
			int snr = nextInt ();
			double deltaTime = nextDouble ();
			int deltaFrequency = nextInt ();
			string mode = nextString ();
			string message = nextString ();
			var lowConfidence = nextBool ();
			return new QDecodeMessage (id, newDecode, decodeTime, snr, deltaTime, deltaFrequency, mode, message, lowConfidence);
		}

		QStatusMessage parseStatus ()
		{
			var id = nextString ();
			var dialFreq = nextLong ();
			var mode = nextString ();
			var dxCall = nextString ();
			var report = nextString ();
			var txMode = nextString ();
			var txEnabled = nextBool ();
			var transmitting = nextBool ();
			var decoding = nextBool ();
			var rxDF = nextInt ();
			var txDF = nextInt ();
			var deCall = nextString ();
			var deGrid = nextString ();
			var dxGrid = nextString ();
			var txWatchdog = nextBool ();
			var subMode = nextString ();
			var fastMode = nextBool ();
			return new QStatusMessage (id, dialFreq, mode, dxCall, report, txMode, txEnabled, transmitting, decoding, rxDF,
				txDF, deCall, deGrid, dxGrid, txWatchdog, subMode, fastMode);
		}

		QCloseMessage parseClose ()
		{
			string id = nextString ();
			return new QCloseMessage (id);
		}

		internal virtual bool decode ()
		{
			QMessage decoded = null;
			byte[] magicStart = { 0xad, 0xbc, 0xcb, 0xda };
			var bytes = nextFour ();
			// A mismatch is only logged, and decoding continues with the version and type fields.
			if (!bytes.SequenceEqual (magicStart)) {
				Console.WriteLine ("Magic start of stream is wrong: {0}", bytes);
			}

			schemaVersion = nextInt ();
			if (schemaVersion != 2) {
				Console.WriteLine ("The schema version is wrong: {0}", schemaVersion);
			}

			messageType = nextInt ();
			switch (messageType) {
				case (int) QMessage.MessageType.HEARTBEAT:

					Console.WriteLine ("Got Heartbeat");
					break;
				case (int) QMessage.MessageType.STATUS:
					decoded = parseStatus ();
					break;
				case (int) QMessage.MessageType.DECODE:
					decoded = parseDecode ();
					break;
				case (int) QMessage.MessageType.CLEAR:

					Console.WriteLine ("Got Clear");
					break;
				case (int) QMessage.MessageType.REPLY:

					Console.WriteLine ("Got Reply");
					break;
				case (int) QMessage.MessageType.QSO_LOGGED:

					Console.WriteLine ("Got QSO Logged");
					break;
				case (int) QMessage.MessageType.CLOSE:
					decoded = parseClose ();
					break;
				case (int) QMessage.MessageType.REPLAY:

					Console.WriteLine ("Got Relay");
					break;
				case (int) QMessage.MessageType.HALT_TX:

					Console.WriteLine ("Got Halt Tx");
					break;
				case (int) QMessage.MessageType.FREE_TEXT:

					Console.WriteLine ("Got Free Text");
					break;
				case (int) QMessage.MessageType.WSPR_DECODE:

					Console.WriteLine ("Got WSPRDecode");
					break;
				default:
					Console.WriteLine ("Unknown messageType: {0}", messageType);
					// Only unrecognised types return false; every known type, parsed or not,
					// returns true.
					return false;
			}

			return true;
		}
	}
}
