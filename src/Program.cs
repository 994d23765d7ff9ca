using System;
using System.Net;
using System.Net.Sockets;

namespace FT8Countries
{
	/// <summary>
	/// The start: listens for datagrams on the address and port given, and hands each one with its
	/// byte count to a new MessageDecoder.
	/// </summary>
	class Program
	{
		static void Main (string[] args)
		{
			IPAddress address = null;
			int port = 0;
			if (args.Length < 2 || !IPAddress.TryParse (args [0], out address) || !int.TryParse (args [1], out port)) {
				Console.Error.WriteLine ("usage: FT8Countries ADDRESS PORT, e.g. FT8Countries 127.0.0.1 2237");
				Environment.Exit (1);
			}

			var socket = new Socket (address.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
			socket.Bind (new IPEndPoint (address, port));
			// One buffer for every datagram, large enough for any of them.
			var buffer = new byte[65536];
			while (true) {
				var count = socket.Receive (buffer);
				new MessageDecoder (buffer, count).decode ();
			}
		}
	}
}
