using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine;

/// <summary>The game's server on 127.0.0.1 for one test: answers the stats address with Body and points
/// GAME_SERVER_URL at itself, restoring the setting on Dispose. body null: nothing listens at the address until Listen.</summary>
public sealed class StatsServer : IDisposable
{
	const string Setting = "GAME_SERVER_URL";
	readonly string old = Environment.GetEnvironmentVariable(Setting);
	readonly string url = "http://127.0.0.1:" + FreePort();
	HttpListener listener;
	public volatile string Body;
	public int Requests;

	public StatsServer(string body)
	{
		if (body != null) Listen(body);
		Environment.SetEnvironmentVariable(Setting, url);
	}

	/// <summary>The server comes up at the address and answers with body.</summary>
	public void Listen(string body)
	{
		Body = body;
		listener = new HttpListener();
		listener.Prefixes.Add(url + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve()
	{
		string path = new Uri(AppModel.GlobalStatsGETUri).AbsolutePath;
		try
		{
			while (true)
			{
				HttpListenerContext c = listener.GetContext();
				bool found = c.Request.Url.AbsolutePath == path;
				if (found) Interlocked.Increment(ref Requests);
				byte[] bytes = Encoding.ASCII.GetBytes(found ? Body : "");
				c.Response.StatusCode = found ? 200 : 404;
				c.Response.OutputStream.Write(bytes, 0, bytes.Length);
				c.Response.Close();
			}
		}
		catch (Exception) { } // closed
	}

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	public void Dispose()
	{
		if (listener != null) listener.Close();
		Environment.SetEnvironmentVariable(Setting, old);
	}

	/// <summary>Keeps every test off the outside: unless set, the game's server address goes to a closed loopback port.</summary>
	[ModuleInitializer]
	internal static void KeepRequestsLocal()
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(Setting)))
			Environment.SetEnvironmentVariable(Setting, "http://127.0.0.1:" + FreePort());
	}
}

/// <summary>A scene with feed slots (a text and a GlobalStatsFeedSlot each), opened after the game's first scene.</summary>
public static class StatsScene
{
	public const string Name = "StatsFeed";
	public static readonly List<TextMeshProUGUI> Texts = new List<TextMeshProUGUI>();

	/// <summary>Starts the game (its first scene holds the displayer), then opens the feed scene.</summary>
	public static void Open(int slots)
	{
		Engine.RegisterScene(Name, () =>
		{
			Texts.Clear();
			for (int i = 0; i < slots; i++)
			{
				GameObject go = new GameObject("FeedSlot" + i);
				Texts.Add(go.AddComponent<TextMeshProUGUI>());
				go.AddComponent<GlobalStatsFeedSlot>();
			}
		});
		Host.StartGame();
		Engine.LoadSceneNow(Name);
	}

	public static string[] Lines() { return Texts.Select(t => t.text).Where(s => s != "").ToArray(); }
}
