// Stand-in for the app's web services: check version, licence (always refused), ad campaigns and their image, on loopback.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

public static class WebServicesServer
{
    private static JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    private static string publishedVersion, lowestVersion, encryptKey;

    private static string DataFile(string name)
    {
        return Path.Combine(AppContext.BaseDirectory, name);
    }

    private static void LoadSettings()
    {
        if (encryptKey != null) return;
        JsonElement s = JsonDocument.Parse(File.ReadAllText(DataFile("settings.json"))).RootElement;
        publishedVersion = s.GetProperty("publishedVersion").GetString();
        lowestVersion = s.GetProperty("lowestVersion").GetString();
        encryptKey = s.GetProperty("encryptKey").GetString();
    }

    public static HttpListener Start(int port)
    {
        LoadSettings();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://localhost:" + port + "/");
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(() => Serve(listener)) { IsBackground = true }.Start();
        return listener;
    }

    private static void Serve(HttpListener listener)
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); }
            catch (Exception) { return; }
            try { Answer(ctx); }
            catch (Exception e) { Console.Error.WriteLine(e); ctx.Response.Abort(); }
        }
    }

    private static void Answer(HttpListenerContext ctx)
    {
        HttpListenerRequest req = ctx.Request;
        string path = req.Url.AbsolutePath;
        if (req.HttpMethod == "GET" && path == "/images/blank.png")
        {
            Send(ctx, 200, "image/png", File.ReadAllBytes(DataFile("blank.png")));
            return;
        }
        if (req.HttpMethod != "POST" || (path != "/checkVersion" && path != "/getLicense" && path != "/communication"))
        {
            Send(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("Not found"));
            return;
        }
        string body;
        using (StreamReader reader = new StreamReader(req.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
        NameValueCollection form = HttpUtility.ParseQueryString(body);
        if (path == "/getLicense") Reply(ctx, "403", "Invalid license code");
        else if (path == "/checkVersion") CheckVersion(ctx, form);
        else Communication(ctx);
    }

    private static void CheckVersion(HttpListenerContext ctx, NameValueCollection form)
    {
        string version = form["version"];
        string hash = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(form["idApplication"] + form["idPlatform"] + version + encryptKey)));
        if (form["hash"] != hash) Reply(ctx, "200", "-2");
        else if (CompareVersions(version, publishedVersion) >= 0) Reply(ctx, "200", "0");
        else if (CompareVersions(version, lowestVersion) < 0) Reply(ctx, "200", "2");
        else Reply(ctx, "200", "1");
    }

    // Numeric, part by part; a missing or unreadable part counts as 0.
    private static int CompareVersions(string a, string b)
    {
        string[] pa = a.Split('.'), pb = b.Split('.');
        for (int i = 0; i < Math.Max(pa.Length, pb.Length); i++)
        {
            int x, y;
            int.TryParse(i < pa.Length ? pa[i] : "0", out x);
            int.TryParse(i < pb.Length ? pb[i] : "0", out y);
            if (x != y) return x.CompareTo(y);
        }
        return 0;
    }

    private static void Communication(HttpListenerContext ctx)
    {
        JsonArray campaigns = JsonNode.Parse(File.ReadAllText(DataFile("campaigns.json"))).AsArray();
        foreach (JsonNode c in campaigns) c["image"] = "http://" + ctx.Request.Headers["Host"] + "/images/blank.png";
        Reply(ctx, "200", campaigns.ToJsonString(jsonOptions));
    }

    private static void Reply(HttpListenerContext ctx, string status, string response)
    {
        JsonObject answer = new JsonObject { ["status"] = status, ["response"] = response };
        Send(ctx, 200, "application/json", Encoding.UTF8.GetBytes(answer.ToJsonString(jsonOptions)));
    }

    private static void Send(HttpListenerContext ctx, int code, string contentType, byte[] body)
    {
        ctx.Response.StatusCode = code;
        ctx.Response.ContentType = contentType;
        ctx.Response.ContentLength64 = body.Length;
        ctx.Response.OutputStream.Write(body, 0, body.Length);
        ctx.Response.Close();
    }
}
