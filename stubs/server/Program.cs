// Game server stand-in: serves GET .../ranking/weekly.msgpack, built from the weekly ranking in
// weekly_ranking.tsv, and answers any POST with "ok" after printing its path and form fields.
// Only http://127.0.0.1:PORT/ is listened on. Run: dotnet run --project stubs/server -- PORT
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using MessagePack;

namespace Server {
	public static class RankingServer {
		public const string DataFileName = "weekly_ranking.tsv";
		public const string RankingPath = "ranking/weekly.msgpack";

		private class Row {
			public int stage;
			public int rank;
			public int score;
			public string userId;
			public string userName;
			public string thumbs;
			public int updated;
		}

		private class Loop {
			public HttpListener listener;
			public byte[] body;

			public void Run() {
				while (listener.IsListening) {
					HttpListenerContext context;
					try {
						context = listener.GetContext();
					}
					catch (HttpListenerException) {
						return;
					}
					catch (ObjectDisposedException) {
						return;
					}
					catch (InvalidOperationException) {
						return;
					}
					try {
						Handle(context, body);
					}
					catch (Exception e) {
						Console.WriteLine("Server: " + e.Message);
					}
				}
			}
		}

		/// <summary>
		/// Builds the ranking body from dataFile, starts listening on http://127.0.0.1:port/ and
		/// serves on a background thread until the returned listener is stopped.
		/// </summary>
		public static HttpListener Start(int port, string dataFile) {
			string prefix = "http://127.0.0.1:" + port + "/";
			Loop loop = new Loop();
			loop.body = BuildBody(dataFile);
			loop.listener = new HttpListener();
			loop.listener.Prefixes.Add(prefix);
			loop.listener.Start();
			Thread thread = new Thread(loop.Run);
			thread.IsBackground = true;
			thread.Start();
			Console.WriteLine("Server: listening on " + prefix);
			return loop.listener;
		}

		/// <summary>
		/// The body MenuRecord reads: an array of [stage, ranking] pairs, stage 1 first; a ranking
		/// is [0, stage, title] followed by one [1, rank, score, user id, user name, thumbs,
		/// updated] per row, rank 1 first. Strings are old-spec raw.
		/// </summary>
		public static byte[] BuildBody(string dataFile) {
			SortedDictionary<int, List<Row>> stages = new SortedDictionary<int, List<Row>>();
			foreach (Row row in ReadRows(dataFile)) {
				List<Row> rows;
				if (!stages.TryGetValue(row.stage, out rows)) {
					rows = new List<Row>();
					stages[row.stage] = rows;
				}
				rows.Add(row);
			}

			ArrayBufferWriter<byte> buffer = new ArrayBufferWriter<byte>();
			MessagePackWriter w = new MessagePackWriter(buffer);
			w.OldSpec = true;
			w.WriteArrayHeader(stages.Count);
			foreach (KeyValuePair<int, List<Row>> stage in stages) {
				stage.Value.Sort(CompareRank);
				w.WriteArrayHeader(2);
				w.Write(stage.Key);
				w.WriteArrayHeader(1 + stage.Value.Count);
				w.WriteArrayHeader(3);
				w.Write(0);
				w.Write(stage.Key);
				w.Write("Weekly ranking stage " + stage.Key);
				foreach (Row row in stage.Value) {
					w.WriteArrayHeader(7);
					w.Write(1);
					w.Write(row.rank);
					w.Write(row.score);
					w.Write(row.userId);
					w.Write(row.userName);
					w.Write(row.thumbs);
					w.Write(row.updated);
				}
			}
			w.Flush();
			return buffer.WrittenSpan.ToArray();
		}

		private static int CompareRank(Row a, Row b) {
			return a.rank.CompareTo(b.rank);
		}

		/// <summary>
		/// Tab-separated lines: stage, rank, score, user id, user name, thumbs, updated. Blank
		/// lines and lines starting with # are skipped.
		/// </summary>
		private static List<Row> ReadRows(string dataFile) {
			List<Row> rows = new List<Row>();
			string[] lines = File.ReadAllLines(dataFile, Encoding.UTF8);
			for (int i = 0; i < lines.Length; i++) {
				string line = lines[i];
				if (line.Trim().Length == 0 || line.StartsWith("#")) {
					continue;
				}
				string[] f = line.Split('\t');
				if (f.Length != 7) {
					throw new FormatException(dataFile + " line " + (i + 1) + ": 7 tab-separated fields expected");
				}
				Row row = new Row();
				row.stage = int.Parse(f[0], CultureInfo.InvariantCulture);
				row.rank = int.Parse(f[1], CultureInfo.InvariantCulture);
				row.score = int.Parse(f[2], CultureInfo.InvariantCulture);
				row.userId = f[3];
				row.userName = f[4];
				row.thumbs = f[5];
				row.updated = int.Parse(f[6], CultureInfo.InvariantCulture);
				rows.Add(row);
			}
			return rows;
		}

		private static void Handle(HttpListenerContext context, byte[] body) {
			HttpListenerRequest request = context.Request;
			string path = request.Url.AbsolutePath;
			if (request.HttpMethod == "POST") {
				Console.WriteLine("POST " + path + " " + FormatFields(ReadForm(request)));
				Send(context.Response, 200, "text/plain", Encoding.UTF8.GetBytes("ok"));
			}
			else if (request.HttpMethod == "GET" && path.EndsWith("/" + RankingPath)) {
				Send(context.Response, 200, "application/x-msgpack", body);
			}
			else {
				Send(context.Response, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
			}
		}

		private static void Send(HttpListenerResponse response, int status, string contentType, byte[] data) {
			response.StatusCode = status;
			response.ContentType = contentType;
			response.ContentLength64 = data.Length;
			response.OutputStream.Write(data, 0, data.Length);
			response.OutputStream.Close();
		}

		/// <summary>
		/// Form fields of a urlencoded or multipart/form-data body, in order.
		/// </summary>
		private static List<KeyValuePair<string, string>> ReadForm(HttpListenerRequest request) {
			List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
			string text;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) {
				text = reader.ReadToEnd();
			}
			string contentType = request.ContentType == null ? string.Empty : request.ContentType;
			int b = contentType.IndexOf("boundary=");
			if (contentType.StartsWith("multipart/form-data") && b >= 0) {
				string boundary = "--" + contentType.Substring(b + 9).Trim('"');
				foreach (string part in text.Split(boundary)) {
					int split = part.IndexOf("\r\n\r\n");
					int n = part.IndexOf("name=\"");
					if (split < 0 || n < 0 || n > split) {
						continue;
					}
					string name = part.Substring(n + 6, part.IndexOf('"', n + 6) - n - 6);
					string value = part.Substring(split + 4);
					if (value.EndsWith("\r\n")) {
						value = value.Substring(0, value.Length - 2);
					}
					fields.Add(new KeyValuePair<string, string>(name, value));
				}
			}
			else if (text.Length > 0) {
				foreach (string pair in text.Split('&')) {
					int eq = pair.IndexOf('=');
					string name = eq < 0 ? pair : pair.Substring(0, eq);
					string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
					fields.Add(new KeyValuePair<string, string>(WebUtility.UrlDecode(name), WebUtility.UrlDecode(value)));
				}
			}
			return fields;
		}

		private static string FormatFields(List<KeyValuePair<string, string>> fields) {
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> field in fields) {
				if (sb.Length > 0) {
					sb.Append(' ');
				}
				sb.Append(field.Key).Append('=').Append(field.Value.Replace("\r", "\\r").Replace("\n", "\\n"));
			}
			return sb.ToString();
		}
	}

	public static class Program {
		public static int Main(string[] args) {
			int port;
			if (args.Length < 1 || !int.TryParse(args[0], out port)) {
				Console.WriteLine("usage: dotnet run --project stubs/server -- PORT");
				return 1;
			}
			RankingServer.Start(port, Path.Combine(AppContext.BaseDirectory, RankingServer.DataFileName));
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
