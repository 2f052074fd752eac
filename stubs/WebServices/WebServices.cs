// Stand-in for the sign-in, password and status web services the game calls: an HttpListener on
// 127.0.0.1. The users are in users.txt beside it, a line each: email, password, activated.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class WebServices
{
	/// <summary>Arguments: the port (a free one if none) and the users file.</summary>
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : FreePort();
		Start(port, args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "users.txt"));
		Console.WriteLine("listening on " + port);
		Thread.Sleep(Timeout.Infinite);
	}

	public static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	public static HttpListener Start(int port, string usersFile)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(() => {
			try { while (true) Answer(listener.GetContext(), usersFile); }
			catch (Exception) { }
		}) { IsBackground = true }.Start();
		return listener;
	}

	static void Answer(HttpListenerContext context, string usersFile)
	{
		string body = new StreamReader(context.Request.InputStream).ReadToEnd();
		string[] pairs = body.Split('&');
		Func<string, string> form = name => pairs.Where(p => p.StartsWith(name + "=")).Select(p => WebUtility.UrlDecode(p.Substring(name.Length + 1))).FirstOrDefault();
		string[][] users = File.ReadAllLines(usersFile).Select(l => l.Split(' ')).Where(u => u.Length == 3).ToArray();
		string path = context.Request.Url.AbsolutePath, reply;
		if (path.EndsWith("/ValidarUsuarioDNN7"))
		{
			string[] user = users.FirstOrDefault(u => u[0] == form("Usuario") && u[1] == form("Password"));
			reply = Xml("<Validado>" + Text(user != null) + "</Validado><Authorised>" + Text(user != null && user[2] == "true") + "</Authorised>");
		}
		else if (path.EndsWith("/RecuperarPassword"))
			reply = Xml("<boolean>" + Text(users.Any(u => u[0] == form("UserName"))) + "</boolean>");
		else if (path.EndsWith("/testservicios/abs/"))
			reply = "OK";
		else
		{
			context.Response.StatusCode = 404;
			reply = "Not found";
		}
		byte[] bytes = Encoding.UTF8.GetBytes(reply);
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	static string Text(bool value) { return value ? "true" : "false"; }

	static string Xml(string children) { return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Resultado>" + children + "</Resultado>"; }
}
