// Stand-in for the two sign-up web apps (GET /macros/s/<scriptId>/exec, one sheet a script, kept as
// <folder>/sheets/<scriptId>.json) and for the zip-code site (the files under the folder). It listens
// on 127.0.0.1 only. Usage: dotnet run --project stubs/WebServer [folder] [port]
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public static class WebServer
{
    private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static void Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0] : "stubs/www";
        int port = args.Length > 1 ? int.Parse(args[1]) : 8080;
        Start(folder, port);
        Console.WriteLine("Serving " + Path.GetFullPath(folder) + " on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary> Answers requests one at a time in the background until the listener is closed. </summary>
    public static HttpListener Start(string folder, int port)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                Answer(context, folder);
            }
        });
        return listener;
    }

    private static void Answer(HttpListenerContext context, string folder)
    {
        HttpListenerResponse response = context.Response;
        try
        {
            string[] parts = context.Request.Url.AbsolutePath.Split('/');
            string file = Path.Combine(folder, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/'));
            byte[] body;
            if (parts.Length == 5 && parts[1] == "macros" && parts[2] == "s" && parts[4] == "exec")
            {
                body = Encoding.UTF8.GetBytes(AddOrUpdateRow(folder, parts[3], HttpUtility.ParseQueryString(context.Request.Url.Query)));
            }
            else if (File.Exists(file))
            {
                body = File.ReadAllBytes(file);
            }
            else
            {
                response.StatusCode = 404;
                body = Encoding.UTF8.GetBytes("Not Found");
            }
            response.OutputStream.Write(body, 0, body.Length);
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            response.StatusCode = 500;
        }
        response.Close();
    }

    /// <summary> Adds the row keyed by the id value, or updates it, with every query value. </summary>
    private static string AddOrUpdateRow(string folder, string scriptId, NameValueCollection query)
    {
        string id = query["id"];
        if (string.IsNullOrEmpty(id))
        {
            return "{\"result\":\"error\"}";
        }

        string file = Path.Combine(folder, "sheets", scriptId + ".json");
        List<Dictionary<string, string>> rows = File.Exists(file) ?
            JsonSerializer.Deserialize<List<Dictionary<string, string>>>(File.ReadAllText(file)) : new List<Dictionary<string, string>>();
        Dictionary<string, string> row = rows.Find(r => r.GetValueOrDefault("id") == id);
        if (row == null)
        {
            row = new Dictionary<string, string>();
            rows.Add(row);
        }
        foreach (string key in query.AllKeys)
        {
            row[key] = query[key];
        }

        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, JsonSerializer.Serialize(rows, jsonOptions));
        Console.WriteLine(scriptId + ": " + JsonSerializer.Serialize(row, jsonOptions));
        return "{\"result\":\"success\"}";
    }
}
