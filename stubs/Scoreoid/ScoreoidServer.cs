// Stand-in for the Scoreoid online leaderboard: a small HTTP server on 127.0.0.1, port given as the
// argument, answering the five /api/ calls the game makes with XML. Players and their best scores
// are kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Xml.Linq;

public static class ScoreoidServer
{
	static Dictionary<string, int> bestScores = new Dictionary<string, int>();

	public static void Main(string[] args)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
		listener.Start();
		Console.WriteLine("Scoreoid stand-in on http://127.0.0.1:" + args[0]);
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
			// Only username and score are read; the API key and game id the real service requires
			// are ignored.
			byte[] body = Encoding.UTF8.GetBytes(answer(context.Request.Url.AbsolutePath, form["username"] ?? "", form["score"]).ToString());
			context.Response.ContentType = "application/xml";
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	static XElement answer(string path, string username, string score)
	{
		lock (bestScores)
			switch (path)
			{
				case "/api/createPlayer":
					if (username == "") return new XElement("error", "A username is required");
					if (bestScores.ContainsKey(username)) return new XElement("error", "Username already taken");
					bestScores[username] = int.Parse(score ?? "0");
					return new XElement("success", "The player has been created");
				case "/api/createScore":
					if (!bestScores.ContainsKey(username)) return new XElement("error", "Player not found");
					bestScores[username] = Math.Max(bestScores[username], int.Parse(score));
					return new XElement("success", "The score has been saved");
				case "/api/getPlayerRank":
					if (!bestScores.ContainsKey(username)) return new XElement("error", "Player not found");
					return new XElement("rank", 1 + bestScores.Values.Count(s => s > bestScores[username]));
				case "/api/countBestScores":
					return new XElement("scores", bestScores.Count);
				case "/api/getBestScores":
					return new XElement("scores", bestScores.OrderByDescending(p => p.Value).Select(p =>
						new XElement("player", new XAttribute("username", p.Key), new XElement("score", new XAttribute("score", p.Value)))));
				default:
					return new XElement("error", "Unknown method " + path);
			}
	}
}
