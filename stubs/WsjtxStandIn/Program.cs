// A stand-in for the datagrams that WSJT-X sends, for trying FT8Countries without a radio: it
// reads one message a line from standard input and sends each as one UDP datagram to the address
// and port given. Not WSJT-X's code; all that it sends comes from its input.
using System;
using System.Net;
using System.Net.Sockets;

namespace WsjtxStandIn
{
	class Program
	{
		static void Main (string[] args)
		{
			if (args.Length < 2) {
				Console.Error.WriteLine ("usage: WsjtxStandIn ADDRESS PORT < messages.txt");
				Environment.Exit (1);
			}

			var target = new IPEndPoint (IPAddress.Parse (args [0]), int.Parse (args [1]));
			using var udp = new UdpClient (target.AddressFamily);
			string line;
			var lineNumber = 0;
			while ((line = Console.ReadLine ()) != null) {
				lineNumber++;
				try {
					var datagram = DatagramWriter.fromLine (line);
					udp.Send (datagram, datagram.Length, target);
				} catch (Exception e) when (e is FormatException || e is OverflowException) {
					Console.Error.WriteLine ("line {0} not sent: {1} ({2})", lineNumber, line, e.Message);
				}
			}
		}
	}
}
