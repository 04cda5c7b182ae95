// Game server stand-in: serves GET .../ranking/weekly.msgpack, built from the weekly ranking in
// weekly_ranking.tsv, and answers any POST with "ok" after printing its path and form fields.
// Only http://127.0.0.1:PORT/ is listened on. Run: dotnet run --project stubs/server -- PORT
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using MessagePack;

namespace Server {
	public static class RankingServer {
		public const string DataFileName = "weekly_ranking.tsv";

		/// <summary>
		/// Builds the ranking body from dataFile, then serves on http://127.0.0.1:port/ from a
		/// background thread.
		/// </summary>
		public static HttpListener Start(int port, string dataFile) {
			string prefix = "http://127.0.0.1:" + port + "/";
			byte[] body = BuildBody(dataFile);
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(prefix);
			listener.Start();
			Thread thread = new Thread(delegate() {
				while (listener.IsListening) {
					Handle(listener.GetContext(), body);
				}
			});
			thread.IsBackground = true;
			thread.Start();
			Console.WriteLine("Server: listening on " + prefix);
			return listener;
		}

		/// <summary>
		/// The body MenuRecord reads: an array of [stage, ranking] pairs; a ranking is
		/// [0, stage, title] followed by one [1, rank, score, user id, user name, thumbs, updated]
		/// per row of the file, in its order. Strings are old-spec raw.
		/// </summary>
		public static byte[] BuildBody(string dataFile) {
			SortedDictionary<int, List<string[]>> stages = new SortedDictionary<int, List<string[]>>();
			foreach (string line in File.ReadAllLines(dataFile, Encoding.UTF8)) {
				if (line.Trim().Length == 0 || line.StartsWith("#")) {
					continue;
				}
				string[] f = line.Split('\t');
				int stage = int.Parse(f[0]);
				if (!stages.ContainsKey(stage)) {
					stages[stage] = new List<string[]>();
				}
				stages[stage].Add(f);
			}

			ArrayBufferWriter<byte> buffer = new ArrayBufferWriter<byte>();
			MessagePackWriter w = new MessagePackWriter(buffer);
			w.OldSpec = true;
			w.WriteArrayHeader(stages.Count);
			foreach (KeyValuePair<int, List<string[]>> stage in stages) {
				w.WriteArrayHeader(2);
				w.Write(stage.Key);
				w.WriteArrayHeader(1 + stage.Value.Count);
				w.WriteArrayHeader(3);
				w.Write(0);
				w.Write(stage.Key);
				w.Write("Weekly ranking stage " + stage.Key);
				foreach (string[] f in stage.Value) {
					w.WriteArrayHeader(7);
					w.Write(1);
					w.Write(int.Parse(f[1]));
					w.Write(int.Parse(f[2]));
					w.Write(f[3]);
					w.Write(f[4]);
					w.Write(f[5]);
					w.Write(int.Parse(f[6]));
				}
			}
			w.Flush();
			return buffer.WrittenSpan.ToArray();
		}

		private static void Handle(HttpListenerContext context, byte[] body) {
			HttpListenerRequest request = context.Request;
			string path = request.Url.AbsolutePath;
			byte[] answer = Encoding.UTF8.GetBytes("ok");
			if (request.HttpMethod == "POST") {
				string form = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
				Console.WriteLine("POST " + path + " " + WebUtility.UrlDecode(form.Replace('&', ' ')));
			} else if (path.EndsWith("/ranking/weekly.msgpack")) {
				answer = body;
			} else {
				context.Response.StatusCode = 404;
				answer = Encoding.UTF8.GetBytes("not found");
			}
			context.Response.ContentLength64 = answer.Length;
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.OutputStream.Close();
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
