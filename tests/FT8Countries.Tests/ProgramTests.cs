/*
 * Runs the built FT8Countries through dotnet as a separate process. One test sends it a decode
 * datagram over loopback UDP and reads the line it prints, and the other starts it without
 * arguments and checks the usage on standard error and exit code 1.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using WsjtxStandIn;
using Xunit;

namespace FT8Countries.Tests
{
	public class ProgramTests
	{
		/// <summary>
		/// Runs the built program, as its users start it.
		/// </summary>
		static Process start (params string[] args)
		{
			var info = new ProcessStartInfo ("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
			info.ArgumentList.Add (typeof (MessageDecoder).Assembly.Location);
			foreach (var arg in args) {
				info.ArgumentList.Add (arg);
			}
			return Process.Start (info);
		}

		[Fact]
		public async Task startWritesWhatADatagramDecodesTo ()
		{
			int port;
			using (var free = new UdpClient (new IPEndPoint (IPAddress.Loopback, 0))) {
				// Port 0 asks the system for a free port, and the client is disposed so the
				// program can bind that port.
				port = ((IPEndPoint) free.Client.LocalEndPoint).Port;
			}
			using var program = start ("127.0.0.1", port.ToString ());
			using var sender = new UdpClient ();
			var datagram = DatagramWriter.fromLine ("2|WSJT-X|1|45000|-12|0.3|1234|~|CQ K1ABC FN42|0");
			// The read starts before any datagram is sent, so the loop waits on the first line
			// printed.
			var line = program.StandardOutput.ReadLineAsync ();
			// The program says nothing once it listens, so send until it answers, 20 s at most.
			for (var i = 0; i < 100 && await Task.WhenAny (line, Task.Delay (200)) != line; i++) {
				sender.Send (datagram, datagram.Length, "127.0.0.1", port);
			}
			// The receive loop never ends, so the program is killed.
			program.Kill ();
			Assert.Equal ("Id: WSJT-X, New: True, Time: 00:00:45.000, SNR: -12, dT:  0.3, dF: 1234, mode: ~, message: CQ K1ABC FN42, lowConfidence: False", await line);
		}

		[Fact]
		public void startWithoutArgumentsPrintsItsUsage ()
		{
			using var program = start ();
			// Reading standard error to the end before WaitForExit keeps a full pipe from blocking
			// the child.
			var error = program.StandardError.ReadToEnd ();
			program.WaitForExit ();
			Assert.StartsWith ("usage: FT8Countries ADDRESS PORT", error);
			Assert.Equal (1, program.ExitCode);
		}
	}
}
