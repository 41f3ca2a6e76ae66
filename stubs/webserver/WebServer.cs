// Stand-in for the game's web server: answers users.php and servers.php on 127.0.0.1 from the data
// files beside it, users.csv (id,brains,killed,hordemax,best_time,plays,level) and servers.csv
// (address,port,transport). Start: dotnet run --project stubs/webserver -- PORT
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public static class WebServer
{
    public static HttpListener Start(int port, string dataFolder)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(() => { while (listener.IsListening) Answer(listener.GetContext(), dataFolder); }) { IsBackground = true }.Start();
        return listener;
    }

    // Matched on the last part of the path: users.php?id=ID gives that user's row, empty for an unknown
    // id; servers.php gives every row, joined by '|'.
    static void Answer(HttpListenerContext context, string dataFolder)
    {
        string page = context.Request.Url.Segments.Last(), body = null;
        if (page == "servers.php") body = string.Join("|", rows(dataFolder, "servers.csv"));
        if (page == "users.php")
            body = rows(dataFolder, "users.csv").Where(r => r.Split(',')[0] == context.Request.QueryString["id"]).Select(r => r.Substring(r.IndexOf(',') + 1)).FirstOrDefault() ?? "";
        if (body == null) context.Response.StatusCode = 404;
        context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body ?? "not found"));
        context.Response.Close();
    }

    static string[] rows(string dataFolder, string file) => File.ReadAllLines(Path.Combine(dataFolder, file)).Where(r => r.Trim() != "").ToArray();

    static void Main(string[] args)
    {
        Start(int.Parse(args[0]), args.Length > 1 ? args[1] : AppContext.BaseDirectory);
        Console.WriteLine("listening on http://127.0.0.1:" + args[0] + "/");
        Thread.Sleep(Timeout.Infinite);
    }
}
