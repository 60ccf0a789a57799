// Stand-in for the rewards server that JalmedexManager calls: the game reaches it as its http_proxy.
// It answers GET /api/games.php?operation=...&device-id=...&timestamp=...&code=... with
// {"success", "type", "message"}, refusing a request whose code is not the MD5 of the query before
// &code= with the salt after it. Usage: dotnet run --project stubs/RewardsServer PORT [SALT]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

public static class RewardsServer
{
	public static string salt = "YOUR_SECRET_SALT";
	public static readonly Dictionary<string, string> registered = new Dictionary<string, string> ();
	public static readonly Dictionary<string, int> credits = new Dictionary<string, int> ();

	public static void Main (string[] args)
	{
		salt = args.Length > 1 ? args [1] : salt;
		TcpListener listener = Listen (int.Parse (args [0]));
		Console.WriteLine ("Rewards server on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		Task.Delay (-1).Wait ();
	}

	public static TcpListener Listen (int port)
	{
		TcpListener listener = new TcpListener (IPAddress.Loopback, port);
		listener.Start ();
		Task.Run (async () => {
			while (true) {
				using (TcpClient client = await listener.AcceptTcpClientAsync ())
				using (NetworkStream stream = client.GetStream ()) {
					StreamReader reader = new StreamReader (stream);
					string target = reader.ReadLine ()?.Split (' ') [1] ?? "";
					while (!string.IsNullOrEmpty (reader.ReadLine ())) {
					}
					byte[] body = Encoding.UTF8.GetBytes (Answer (target.Contains ('?') ? target.Substring (target.IndexOf ('?') + 1) : ""));
					stream.Write (Encoding.ASCII.GetBytes ("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nConnection: close\r\nContent-Length: " + body.Length + "\r\n\r\n"));
					stream.Write (body);
				}
			}
		});
		return listener;
	}

	static string Answer (string query)
	{
		Dictionary<string, string> q = new Dictionary<string, string> ();
		foreach (string[] pair in query.Split ('&').Select (p => p.Split ('=', 2))) {
			q [pair [0]] = pair.Length > 1 ? Uri.UnescapeDataString (pair [1]) : "";
		}
		string operation = q.GetValueOrDefault ("operation", ""), device = q.GetValueOrDefault ("device-id", "");
		int at = query.IndexOf ("&code=");
		string code = at < 0 ? "" : Convert.ToHexString (MD5.HashData (Encoding.UTF8.GetBytes (query.Substring (0, at) + salt))).ToLowerInvariant ();
		bool success = false;
		string message;
		lock (registered) {
			if (code == "" || code != q.GetValueOrDefault ("code")) {
				message = "wrong code";
			} else if (operation == "register" && q.GetValueOrDefault ("jalmedex-id", "") != "") {
				registered [device] = q ["jalmedex-id"];
				success = true;
				message = "registered";
			} else if (!registered.ContainsKey (device)) {
				message = "device not registered";
			} else if (operation == "data") {
				credits [device] = credits.GetValueOrDefault (device) + int.Parse (q.GetValueOrDefault ("duration", "0"));
				success = true;
				message = "credits " + credits [device];
			} else {
				success = operation == "login";
				message = success ? "logged in" : "unknown operation";
			}
		}
		Console.WriteLine ("Rewards server: " + operation + " " + (success ? "accepted" : "refused") + ": " + message);
		return "{\"success\":" + (success ? "true" : "false") + ",\"type\":\"" + operation + "\",\"message\":\"" + message + "\"}";
	}
}
