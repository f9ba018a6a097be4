using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

// The plug-in NetWork through MyNetWork, against a loopback listener of the test's own.
public class NetWorkTest {
	[Fact]
	public void SendsACommandLineAndReadsWholeColouredMessages () {
		TcpListener listener = new TcpListener (IPAddress.Loopback, 0);
		listener.Start ();
		MyNetWork net = MyNetWork.GetInstance ();
		net.Create ("127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		using TcpClient peer = listener.AcceptTcpClient ();
		NetworkStream stream = peer.GetStream ();

		net.Send ("say 你好");
		byte[] line = new byte[64];
		int got = 0;
		while (got == 0 || line [got - 1] != '\n') {
			got += stream.Read (line, got, line.Length - got);
		}
		Assert.Equal ("say 你好\n", Encoding.UTF8.GetString (line, 0, got));

		// A packet split across writes arrives whole, and only once it is whole.
		byte[] payload = Encoding.UTF8.GetBytes ("text\0\x1b[1;31m剑魂\x1b[2;37;0m来了\x1b[37m白\0");
		byte[] buf = new byte[65536];
		stream.Write (BitConverter.GetBytes (payload.Length), 0, 4);
		stream.Write (payload, 0, 3);
		Thread.Sleep (100);
		Assert.Equal (0, net.Receive (ref buf));
		stream.Write (payload, 3, payload.Length - 3);
		int length = 0;
		for (int i = 0; i < 100 && length == 0; i++) {
			Thread.Sleep (20);
			length = net.Receive (ref buf);
		}
		Assert.Equal (payload.Length, length);
		string name = null, text = null;
		int pos = net.GetStringAndLength (buf, ref name, 0);
		pos += net.GetStringAndLength (buf, ref text, pos);
		Assert.Equal ("text", name);
		Assert.Equal ("[ff0000]剑魂[-]来了[c0c0c0]白", text);
		Assert.Equal (length, pos);

		// Close drops what was not read.
		stream.Write (BitConverter.GetBytes (payload.Length), 0, 4);
		stream.Write (payload, 0, payload.Length);
		Thread.Sleep (200);
		net.Close ();
		Assert.Equal (0, net.Receive (ref buf));
		listener.Stop ();
	}
}
