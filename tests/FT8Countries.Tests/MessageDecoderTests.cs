/*
 * Checks MessageDecoder against datagrams built by DatagramWriter, with the console captured so
 * the written lines can be compared. Each datagram is decoded from a buffer the size the start
 * uses. The tests cover the decode line, reading a status message to its end, close, types known
 * only by name, an unknown type, a wrong header, a null string, a string length past the end, and
 * formatTime.
 */
using System;
using System.IO;
using WsjtxStandIn;
using Xunit;

// The tests redirect the console, which is global.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace FT8Countries.Tests
{
	public class MessageDecoderTests
	{
		/// <summary>
		/// Decodes a datagram as the start does, from its 65,536-byte buffer, and returns what
		/// decode () returned and wrote.
		/// </summary>
		static (bool result, string[] lines, MessageDecoder decoder) decode (byte[] datagram)
		{
			// The buffer is larger than the datagram and count is passed separately, so the
			// decoder must stop at count and not at the array's end, as the length test shows.
			var buffer = new byte[65536];
			datagram.CopyTo (buffer, 0);
			var decoder = new MessageDecoder (buffer, datagram.Length);
			var console = Console.Out;
			var output = new StringWriter ();
			Console.SetOut (output);
			try {
				var result = decoder.decode ();
				// RemoveEmptyEntries drops the empty piece after the last newline, so a decode
				// that writes nothing gives an empty array.
				return (result, output.ToString ().Split (Environment.NewLine, StringSplitOptions.RemoveEmptyEntries), decoder);
			} finally {
				// Restored in finally, even if decode throws, because Console.Out is shared by
				// every test.
				Console.SetOut (console);
			}
		}

		[Fact]
		public void decodeMessageWritesItsLine ()
		{
			var (result, lines, _) = decode (DatagramWriter.fromLine ("2|WSJT-X|1|45000|-12|0.3|1234|~|CQ DL1ÄÖ JO62|0"));
			Assert.True (result);
			Assert.Equal (new[] { "Id: WSJT-X, New: True, Time: 00:00:45.000, SNR: -12, dT:  0.3, dF: 1234, mode: ~, message: CQ DL1ÄÖ JO62, lowConfidence: False" }, lines);
		}

		[Fact]
		public void statusMessageReadsAllItsFieldsAndWritesNothing ()
		{
			var datagram = DatagramWriter.fromLine ("1|WSJT-X|14074000|FT8|K1ABC|-10|FT8|1|0|1|1500|1600|DL1XYZ|JO62|FN42|0|A|1");
			var (result, lines, decoder) = decode (datagram);
			Assert.True (result);
			Assert.Empty (lines);
			// nextByte equal to the datagram's length shows that all sixteen status fields were
			// read, not just the id.
			Assert.Equal (datagram.Length, decoder.nextByte);
		}

		[Fact]
		public void closeMessageWritesItsId ()
		{
			var (result, lines, _) = decode (DatagramWriter.fromLine ("6|WSJT-X"));
			Assert.True (result);
			Assert.Equal (new[] { "Id: WSJT-X" }, lines);
		}

		[Theory]
		[InlineData (0, "Got Heartbeat")]
		[InlineData (3, "Got Clear")]
		[InlineData (4, "Got Reply")]
		[InlineData (5, "Got QSO Logged")]
		[InlineData (7, "Got Relay")]
		[InlineData (8, "Got Halt Tx")]
		[InlineData (9, "Got Free Text")]
		[InlineData (10, "Got WSPRDecode")]
		public void typesKnownByNameWriteTheirName (int messageType, string line)
		{
			var (result, lines, _) = decode (DatagramWriter.fromLine (messageType + "|WSJT-X"));
			Assert.True (result);
			Assert.Equal (new[] { line }, lines);
		}

		[Fact]
		public void unknownTypeIsLoggedAndReturnsFalse ()
		{
			var (result, lines, _) = decode (DatagramWriter.fromLine ("42|WSJT-X"));
			Assert.False (result);
			Assert.Equal (new[] { "Unknown messageType: 42" }, lines);
		}

		[Fact]
		public void wrongMagicAndSchemaAreLoggedAndTheMessageIsStillParsed ()
		{
			var datagram = DatagramWriter.fromLine ("6|WSJT-X");
			datagram [0] = 0;
			// Byte 0 is the first magic byte, and byte 7 is the low byte of the big-endian schema
			// int at bytes 4 to 7, so the schema reads as 3.
			datagram [7] = 3;
			var (result, lines, _) = decode (datagram);
			Assert.True (result);
			Assert.StartsWith ("Magic start of stream is wrong: ", lines [0]);
			Assert.Equal (new[] { "The schema version is wrong: 3", "Id: WSJT-X" }, lines [1..]);
		}

		[Fact]
		public void nullStringIsEmptyAndConsumesOnlyItsLength ()
		{
			var (_, lines, decoder) = decode (DatagramWriter.fromLine ("6|"));
			Assert.Equal (new[] { "Id: " }, lines);
			// 16 bytes: 4 for the magic, 4 for the schema, 4 for the type, then only the 4-byte
			// length -1.
			Assert.Equal (16, decoder.nextByte);
		}

		[Fact]
		public void lengthThatDoesNotFitEmptiesTheStringsAfterIt ()
		{
			var writer = new DatagramWriter (2);
			writer.writeString ("WSJT-X");
			writer.writeBool (true);
			writer.writeInt (45000);
			writer.writeInt (-12);
			writer.writeDouble (0.3);
			writer.writeInt (1234);
			// mode's length, then one byte where its 1000 should be
			writer.writeInt (1000);
			writer.writeBool (false);
			var datagram = writer.toArray ();
			var (result, lines, _) = decode (datagram);
			// The mode and message after the bad length both come out empty, yet decode still
			// returns true.
			Assert.True (result);
			Assert.Equal (new[] {
				"nextString length 1000 does not fit, 1 bytes left",
				string.Format ("nextString when byteCount is {0} and nextByte is {0}", datagram.Length),
				"Id: WSJT-X, New: True, Time: 00:00:45.000, SNR: -12, dT:  0.3, dF: 1234, mode: , message: , lowConfidence: False"
			}, lines);
		}

		[Fact]
		public void formatTimeSplitsMilliseconds ()
		{
			// 3723004 ms is 3600000 + 120000 + 3000 + 4, which is one hour, two minutes, three
			// seconds and four ms.
			Assert.Equal ("01:02:03.004", Formatter.formatTime (3723004));
		}
	}
}
