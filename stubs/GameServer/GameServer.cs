// Plain stand-in for the game server (a game's server is not rebuilt): it answers the client's
// commands from the rules of a world file and serves the server list over HTTP, on 127.0.0.1 only.
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class GameServer {
	// Command → its answer, one message (name first) per line of the world file.
	Dictionary<string, List<string[]>> rules = new Dictionary<string, List<string[]>>();
	List<string> list = new List<string>();
	List<NetworkStream> clients = new List<NetworkStream>();
	BlockingCollection<string> commands = new BlockingCollection<string>();
	TcpListener game, web;

	public int Port { get; private set; }
	public int WebPort { get; private set; }

	public GameServer (string worldText) {
		foreach (string line in worldText.Replace("\r", "").Split('\n')) {
			if (line.Trim() == "" || line.StartsWith("#")) {
				continue;
			}
			string[] f = Unescape(line).Split('\t');
			if (f[0] == "@list") {
				list.Add(f[1]);
				continue;
			}
			if (!rules.ContainsKey(f[0])) {
				rules[f[0]] = new List<string[]>();
			}
			rules[f[0]].Add(f[1..]);
		}
	}

	// \n is a newline and \e the ESC byte; no other escapes.
	internal static string Unescape (string s) {
		return s.Replace("\\n", "\n").Replace("\\e", "\x1b");
	}

	public void Start (int port, int webPort) {
		game = new TcpListener(IPAddress.Loopback, port);
		game.Start();
		web = new TcpListener(IPAddress.Loopback, webPort);
		web.Start();
		Port = ((IPEndPoint)game.LocalEndpoint).Port;
		WebPort = ((IPEndPoint)web.LocalEndpoint).Port;
		Accept(game, Serve);
		Accept(web, Web);
	}

	public void Stop () {
		game.Stop();
		web.Stop();
		lock (clients) {
			foreach (NetworkStream s in clients) {
				s.Close();
			}
			clients.Clear();
		}
	}

	// Sends one message to every connected client.
	public void Send (params string[] fields) {
		NetworkStream[] all;
		lock (clients) {
			all = clients.ToArray();
		}
		foreach (NetworkStream s in all) {
			Write(s, fields);
		}
	}

	// The next command line any client sent, or null after timeoutMs.
	public string Next (int timeoutMs) {
		string line;
		return commands.TryTake(out line, timeoutMs) ? line : null;
	}

	void Accept (TcpListener l, Action<TcpClient> serve) {
		new Thread(() => {
			while (true) {
				TcpClient c;
				try {
					c = l.AcceptTcpClient();
				} catch (Exception) {
					return;	// stopped
				}
				new Thread(() => serve(c)) { IsBackground = true }.Start();
			}
		}) { IsBackground = true }.Start();
	}

	void Serve (TcpClient c) {
		NetworkStream s = c.GetStream();
		lock (clients) {
			clients.Add(s);
		}
		Write(s, "ask");
		StreamReader r = new StreamReader(s, new UTF8Encoding(false));
		try {
			string line;
			while ((line = r.ReadLine()) != null) {
				Console.WriteLine("> " + line);
				commands.Add(line);
				Answer(s, line);
			}
		} catch (Exception) {
			// closed
		}
		lock (clients) {
			clients.Remove(s);
		}
		c.Close();
	}

	// The rule with the longest command that the line starts with answers it.
	void Answer (NetworkStream s, string line) {
		string best = null;
		foreach (string cmd in rules.Keys) {
			if (line.StartsWith(cmd, StringComparison.Ordinal) && (best == null || cmd.Length > best.Length)) {
				best = cmd;
			}
		}
		if (best == null) {
			return;
		}
		List<string[]> answer = rules[best];
		// An answer with sleeps plays out on its own thread, so the client's next commands are
		// still read and answered meanwhile.
		if (answer.Exists(m => m[0] == "sleep")) {
			new Thread(() => Play(s, answer)) { IsBackground = true }.Start();
		} else {
			Play(s, answer);
		}
	}

	void Play (NetworkStream s, List<string[]> answer) {
		foreach (string[] m in answer) {
			if (m[0] == "sleep") {
				Thread.Sleep((int)(double.Parse(m[1], CultureInfo.InvariantCulture) * 1000));
			} else {
				Write(s, m);
			}
		}
	}

	// A packet: 4-byte little-endian payload length, then each field as UTF-8 and a 0 byte.
	void Write (NetworkStream s, params string[] fields) {
		MemoryStream p = new MemoryStream();
		p.Write(new byte[4], 0, 4);
		foreach (string f in fields) {
			byte[] b = Encoding.UTF8.GetBytes(f);
			p.Write(b, 0, b.Length);
			p.WriteByte(0);
		}
		byte[] packet = p.ToArray();
		BinaryPrimitives.WriteInt32LittleEndian(packet, packet.Length - 4);
		try {
			lock (s) {
				s.Write(packet, 0, packet.Length);
			}
		} catch (Exception) {
			// the client has gone
		}
	}

	// The web server list: a GET of ".../get_server_list/token/..." gets the list, all else 404.
	void Web (TcpClient c) {
		try {
			NetworkStream s = c.GetStream();
			StreamReader r = new StreamReader(s);
			string[] request = (r.ReadLine() ?? "").Split(' ');
			while (!string.IsNullOrEmpty(r.ReadLine())) {
			}
			bool found = request[0] == "GET" && request.Length > 1 && request[1].Contains("get_server_list/token/");
			string text = found ? string.Join("\r\n", list).Replace("$addr", "127.0.0.1:" + Port) : "Not Found";
			byte[] body = Encoding.UTF8.GetBytes(text);
			string head = (found ? "HTTP/1.0 200 OK" : "HTTP/1.0 404 Not Found") +
				"\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
			byte[] h = Encoding.ASCII.GetBytes(head);
			s.Write(h, 0, h.Length);
			s.Write(body, 0, body.Length);
		} catch (Exception) {
			// the client has gone
		}
		c.Close();
	}
}
