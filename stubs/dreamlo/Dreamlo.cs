// A small working replacement for the dreamlo.com web leaderboard (not the real service), written from the game's calls:
// GET /lb/{private}/add/{name}/{score} adds an entry; GET /lb/{public}/pipe/ lists the board, highest score first, a line an
// entry "name|score|seconds|text|date". The boards are the lines of boards.txt beside it: a private code and a public code.
// The entries live as long as the process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

public static class CDreamlo
{
	public static WebApplication Create(string[] args)
	{
		Dictionary<string, List<string[]>> boards = new Dictionary<string, List<string[]>>();
		Dictionary<string, string> publicOf = new Dictionary<string, string>();
		foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "boards.txt")))
		{
			string[] codes = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (codes.Length != 2) continue;
			boards[codes[0]] = new List<string[]>();
			publicOf[codes[1]] = codes[0];
		}

		WebApplication app = WebApplication.Create(args);
		app.MapGet("/lb/{code}/add/{name}/{score:int}", (string code, string name, int score) =>
		{
			if (!boards.ContainsKey(code)) return Results.NotFound();
			string date = DateTime.Now.ToString("M/d/yyyy h:mm:ss tt", CultureInfo.InvariantCulture);
			lock (boards)
			{
				boards[code].Add(new string[] { name, score.ToString(), date });
			}
			return Results.Text("OK");
		});
		app.MapGet("/lb/{code}/pipe", (string code) =>
		{
			if (!publicOf.ContainsKey(code)) return Results.NotFound();
			StringBuilder text = new StringBuilder();
			lock (boards)
			{
				foreach (string[] entry in boards[publicOf[code]].OrderByDescending(e => int.Parse(e[1])))
				{
					text.Append(entry[0] + "|" + entry[1] + "|0||" + entry[2] + "\n");
				}
			}
			return Results.Text(text.ToString());
		});
		return app;
	}

	public static void Main(string[] args)
	{
		Create(args).Run();
	}
}
