// Stands in for the game's server: HTTP on 127.0.0.1 serving the game API (POST forms), the master
// data zip, the (empty) asset lists and small web pages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;

namespace GameServer
{
	public class Server
	{
		readonly HttpListener listener = new HttpListener();
		readonly string stateFile;
		World world;
		byte[] masterZip;
		int masterVersion;

		public string BaseUrl { get; private set; }

		/// <summary>The addresses (path and query) of the web pages asked for, in order.</summary>
		public readonly List<string> Pages = new List<string>();

		/// <param name="stateFile">when given, the players' state is read from and written to this file</param>
		public Server(int port, string stateFile = null)
		{
			BaseUrl = "http://127.0.0.1:" + port + "/";
			this.stateFile = stateFile;
			listener.Prefixes.Add(BaseUrl);
		}

		public void Start()
		{
			string data = Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "data");
			world = new World(data, stateFile);
			masterZip = BuildMaster(Path.Combine(data, "master"));
			listener.Start();
			new Thread(Loop) { IsBackground = true, Name = "GameServer" }.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		void Loop()
		{
			for (;;)
			{
				HttpListenerContext c;
				try { c = listener.GetContext(); }
				catch (Exception) { return; }
				try { Handle(c); }
				catch (Exception e) { Console.Error.WriteLine("GameServer: " + e); c.Response.StatusCode = 500; }
				try { c.Response.Close(); } catch (Exception) { }
			}
		}

		void Handle(HttpListenerContext c)
		{
			string path = Regex.Replace(c.Request.RawUrl.Split('?')[0], "/+", "/").Trim('/');
			byte[] body;
			string type = "text/html; charset=utf-8";
			if (c.Request.HttpMethod == "POST")
			{
				string text;
				using (var r = new StreamReader(c.Request.InputStream, Encoding.UTF8))
					text = r.ReadToEnd();
				lock (world)
					body = Encoding.UTF8.GetBytes(Api.Call(world, path, Form(text), BaseUrl, masterVersion));
				type = "application/json; charset=utf-8";
			}
			else if (path.StartsWith("master/") && path.EndsWith(".zip"))
			{
				body = masterZip;
				type = "application/zip";
			}
			else if (path.StartsWith("resource/") && path.EndsWith("resource_list.txt"))
				body = new byte[0];
			else
			{
				lock (Pages)
					Pages.Add(c.Request.RawUrl);
				body = Encoding.UTF8.GetBytes("<html><head><title>" + WebUtility.HtmlEncode(path) + "</title></head><body><h1>"
					+ WebUtility.HtmlEncode(path) + "</h1><p>Page of the stand-in server.</p></body></html>");
			}
			c.Response.ContentType = type;
			c.Response.ContentLength64 = body.Length;
			c.Response.OutputStream.Write(body, 0, body.Length);
		}

		static Dictionary<string, string> Form(string text)
		{
			var form = new Dictionary<string, string>();
			foreach (string pair in text.Split('&').Where(s => s.Length > 0))
			{
				string[] kv = pair.Split(new[] { '=' }, 2);
				form[Decode(kv[0])] = kv.Length > 1 ? Decode(kv[1]) : "";
			}
			return form;
		}

		static string Decode(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}

		/// <summary>
		/// The master zip as ZIPWrapper reads it: lower-case flat names, ZipCrypto with the client's password,
		/// sizes in the local headers. "{base}" in the tables becomes this server's address. The version
		/// follows the tables' content, so changed tables are downloaded again.
		/// </summary>
		byte[] BuildMaster(string dir)
		{
			var ms = new MemoryStream();
			uint hash = 2166136261;
			using (var zip = new ZipOutputStream(ms) { IsStreamOwner = false, Password = "projectn" })
			{
				foreach (string f in Directory.GetFiles(dir, "*.csv").OrderBy(f => f, StringComparer.Ordinal))
				{
					byte[] raw = File.ReadAllBytes(f);
					foreach (byte b in raw)
						hash = (hash ^ b) * 16777619;
					byte[] data = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(raw).Replace("{base}", BaseUrl));
					var crc = new Crc32();
					crc.Update(data);
					zip.PutNextEntry(new ZipEntry(Path.GetFileName(f).ToLower()) { Size = data.Length, Crc = crc.Value });
					zip.Write(data, 0, data.Length);
					zip.CloseEntry();
				}
			}
			masterVersion = (int)(hash % 999999) + 1;
			return ms.ToArray();
		}
	}
}
