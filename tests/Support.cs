using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine's state is shared: tests that drive it run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine, fresh PlayerPrefs in a temporary folder and the scripts' singletons cleared,
// with what Debug and Application print captured.
public abstract class EngineTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string folder = Path.Combine(Path.GetTempPath(), "scripts-tests-" + Guid.NewGuid().ToString("N"));
    HttpListener server;

    protected EngineTest()
    {
        Host.Reset();
        Application.persistentDataPath = folder;
        Application.platform = RuntimePlatform.Android;
        foreach (Type type in typeof(CommonData).Assembly.GetTypes())
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly && (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || f.FieldType == type))
                    f.SetValue(null, null);
        typeof(CommonData).GetField("created", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        Scenes.Register();
        Host.Frame();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Host.Reset();
        Console.SetOut(console);
        if (server != null) server.Stop();
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    protected string Log { get { return output.ToString(); } }

    // The web services stand-in on a free loopback port, with WebServices pointed at it.
    protected void StartWebServices()
    {
        int port = LauncherNet.FreePort();
        server = WebServicesServer.Start(port);
        WebServices.baseURL = "http://localhost:" + port + "/";
    }

    protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
}

// Loopback only: a free port, and a tiny listener WebServices points at that answers the requests to one path and leaves the others unanswered.
static class LauncherNet
{
    public static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public static void Closed() { WebServices.baseURL = "http://localhost:" + FreePort() + "/"; }

    public static HttpListener Listen(string path, string answer, int delay = 0)
    {
        string url = "http://localhost:" + FreePort() + "/";
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        WebServices.baseURL = url;
        byte[] body = Encoding.UTF8.GetBytes(answer.Replace("{url}", url));
        new Thread(() =>
        {
            try { while (true) { HttpListenerContext c = listener.GetContext(); if (c.Request.Url.AbsolutePath != path) continue; Thread.Sleep(delay); c.Response.OutputStream.Write(body, 0, body.Length); c.Response.Close(); } }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
        return listener;
    }
}
