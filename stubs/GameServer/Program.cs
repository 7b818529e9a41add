// Stand-in for the game's server: the /ZS/ paths SocialManager and ScoreManager call, with the "code"
// form field and the answers encrypted by the game's own AES class and key. State lives in memory only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Web;

static class Program
{
	class Entry { public string Name; public int Score; }

	static readonly AES aes = new AES("REPLACE_WITH_32_CHAR_AES_KEY_XXX", "REPLACE_WITH_32_CHAR_AES_IV_XXXX");
	static readonly Dictionary<string, Entry> players = new Dictionary<string, Entry>();
	static string serverVersion = "1.0";

	static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		if (args.Length > 1)
			serverVersion = args[1];
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Console.WriteLine("Game server stand-in listening on http://127.0.0.1:" + port + "/ (version " + serverVersion + ")");
		while (true)
		{
			HttpListenerContext ctx = listener.GetContext();
			ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
		}
	}

	static void Handle(HttpListenerContext ctx)
	{
		string path = ctx.Request.Url.AbsolutePath;
		int status = 200;
		string answer;
		try
		{
			string code = ReadCode(ctx.Request);
			string text = aes.Decrypt(code);
			if (path != "/ZS/versioncheck.php" && path != "/ZS/updatescore.php" && path != "/ZS/getscore.php")
			{
				status = 404;
				answer = "404 Not Found";
			}
			else if (text == string.Empty)
			{
				status = 400;
				answer = "The code field is missing or does not decrypt.";
			}
			else
			{
				string[] p = text.Split(',');
				if (path == "/ZS/versioncheck.php")
					answer = aes.Encrypt(VersionCheck(At(p, 1)));
				else if (path == "/ZS/updatescore.php")
					answer = aes.Encrypt(UpdateScore(At(p, 0), At(p, 1), At(p, 2)));
				else
					answer = aes.Encrypt(GetScore(At(p, 0)));
			}
			Console.WriteLine(ctx.Request.HttpMethod + " " + path + " [" + text + "] -> " + status);
		}
		catch (Exception e)
		{
			status = 500;
			answer = e.Message;
			Console.WriteLine(ctx.Request.HttpMethod + " " + path + " -> 500 " + e.Message);
		}
		byte[] bytes = Encoding.UTF8.GetBytes(answer);
		ctx.Response.StatusCode = status;
		ctx.Response.ContentType = "text/plain; charset=utf-8";
		ctx.Response.ContentLength64 = bytes.Length;
		ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
		ctx.Response.Close();
	}

	// The form body (POST) or the query string (GET); Base64's '+' may arrive as a space when unescaped.
	static string ReadCode(HttpListenerRequest request)
	{
		string code = request.QueryString["code"];
		if (request.HasEntityBody)
		{
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
				code = HttpUtility.ParseQueryString(reader.ReadToEnd())["code"] ?? code;
		}
		return code == null ? string.Empty : code.Replace(' ', '+');
	}

	static string At(string[] parts, int i)
	{
		return i < parts.Length ? parts[i] : string.Empty;
	}

	static string VersionCheck(string clientVersion)
	{
		Version client, server;
		bool older = Version.TryParse(clientVersion, out client) && Version.TryParse(serverVersion, out server) && client < server;
		return older ? "fail" : "ok";
	}

	static string UpdateScore(string id, string name, string scoreText)
	{
		int score;
		int.TryParse(scoreText, out score);
		lock (players)
		{
			Entry entry;
			if (!players.TryGetValue(id, out entry))
				players[id] = entry = new Entry { Score = score };
			entry.Name = name;
			entry.Score = Math.Max(entry.Score, score);
		}
		return "ok";
	}

	static string GetScore(string id)
	{
		StringBuilder xml = new StringBuilder("<scores>");
		int rank = 0;
		lock (players)
		{
			List<KeyValuePair<string, Entry>> sorted = players.OrderByDescending(kv => kv.Value.Score).ThenBy(kv => kv.Key, StringComparer.Ordinal).ToList();
			for (int i = 0; i < sorted.Count; i++)
			{
				xml.Append("<player><UID>" + SecurityElement.Escape(sorted[i].Key) + "</UID><USERNAME>" + SecurityElement.Escape(sorted[i].Value.Name)
					+ "</USERNAME><SCORE>" + sorted[i].Value.Score + "</SCORE></player>");
				if (sorted[i].Key == id)
					rank = i + 1;
			}
		}
		return xml.Append("<rank><RANK>" + rank + "</RANK></rank></scores>").ToString();
	}
}
