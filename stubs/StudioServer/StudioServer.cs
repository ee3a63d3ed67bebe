// Stands in for the studio's web server: answers the game's version check and news requests, reached as an HTTP proxy.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class StudioServer {
	static TcpListener s_Listener;

	public static void Main(string[] args) {
		int port = Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
		Console.WriteLine("Studio server on 127.0.0.1:" + port + " (use http_proxy=http://127.0.0.1:" + port + ")");
		Thread.Sleep(Timeout.Infinite);
	}

	// Listens on 127.0.0.1 (port 0: any free port) and returns the port.
	public static int Start(int port) {
		Stop();
		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		s_Listener = listener;
		new Thread(() => Serve(listener)) { IsBackground = true }.Start();
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	public static void Stop() {
		if (s_Listener != null) s_Listener.Stop();
		s_Listener = null;
	}

	static void Serve(TcpListener listener) {
		while (true) {
			TcpClient client;
			try { client = listener.AcceptTcpClient(); } catch (Exception) { return; }
			try {
				using (client) Answer(client.GetStream());
			} catch (IOException) {}
		}
	}

	// One request, one answer, then the connection closes.
	static void Answer(NetworkStream stream) {
		var reader = new StreamReader(stream, Encoding.ASCII);
		string[] line = (reader.ReadLine() ?? string.Empty).Split(' ');
		while (!string.IsNullOrEmpty(reader.ReadLine())) {}
		Uri uri;
		string status = "200 OK", body = null;
		if (line.Length < 2 || !Uri.TryCreate(new Uri("http://localhost/"), line[1], out uri)) uri = new Uri("http://localhost/");
		if (uri.AbsolutePath == "/checkversion.asp") body = Version(uri.Query.TrimStart('?'));
		else if (uri.AbsolutePath == "/stuntmania/get_news.asp") body = File.ReadAllText(DataFile("news.txt"));
		if (body == null) {
			status = "404 Not Found";
			body = "Not Found";
		}
		byte[] content = Encoding.UTF8.GetBytes(body);
		string head = "HTTP/1.1 " + status + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
		byte[] header = Encoding.ASCII.GetBytes(head);
		stream.Write(header, 0, header.Length);
		stream.Write(content, 0, content.Length);
	}

	// The current version of game N (query "game=N") from versions.txt's "N=version" lines; "N/A" for an unknown game.
	static string Version(string query) {
		string game = null;
		foreach (string pair in query.Split('&'))
			if (pair.StartsWith("game=")) game = Uri.UnescapeDataString(pair.Substring(5));
		foreach (string entry in File.ReadAllLines(DataFile("versions.txt"))) {
			int eq = entry.IndexOf('=');
			if (eq > 0 && entry.Substring(0, eq).Trim() == game) return entry.Substring(eq + 1).Trim();
		}
		return "N/A";
	}

	static string DataFile(string name) { return Path.Combine(AppContext.BaseDirectory, name); }
}
