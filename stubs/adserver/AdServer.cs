// Stand-in for the house-ad server that lduniad asks: a small HTTP server on 127.0.0.1 at the port
// it is given. The game reaches it through the http_proxy setting, so it answers whatever host a
// request names: a form POST (game_id, platform) gets the ads of ads.json for that platform, as
// {"ad_info": [...], "time_space": n}, and a GET gets the picture of pictures/ that its path names.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

public static class AdServer
{
    static readonly string folder = AppContext.BaseDirectory;

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8089;
        Start(port);
        Console.WriteLine($"ad server on 127.0.0.1:{port}");
        Task.Delay(-1).Wait();
    }

    /// <summary>Listens on 127.0.0.1 at the port (0: any free one) and returns the port.</summary>
    public static int Start(int port)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                var client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => answer(client));
            }
        });
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    static void answer(TcpClient client)
    {
        using (client)
        {
            var stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            var request = (reader.ReadLine() ?? "").Split(' ');
            int length = 0;
            for (string header; !string.IsNullOrEmpty(header = reader.ReadLine());)
                if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(header.Substring(15).Trim());
            var body = new char[length];
            for (int read = 0; read < length;) read += reader.Read(body, read, length - read);
            string path = request.Length > 1 ? new Uri(new Uri("http://localhost/"), request[1]).AbsolutePath : "/";
            if (request[0] == "POST")
                reply(stream, "200 OK", "application/json", Encoding.UTF8.GetBytes(ads(new string(body))));
            else if (File.Exists(Path.Combine(folder, "pictures", Path.GetFileName(path))))
                reply(stream, "200 OK", "image/png", File.ReadAllBytes(Path.Combine(folder, "pictures", Path.GetFileName(path))));
            else
                reply(stream, "404 Not Found", "text/plain", Encoding.UTF8.GetBytes("not found"));
        }
    }

    /// <summary>The ads for the platform that the form names.</summary>
    static string ads(string form)
    {
        string platform = form.Split('&').Select(f => f.Split('=')).Where(f => f[0] == "platform")
            .Select(f => WebUtility.UrlDecode(f[1])).FirstOrDefault();
        var all = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "ads.json")));
        var matching = new JsonArray(all["ad_info"].AsArray().Where(ad => (string)ad["platform"] == platform)
            .Select(ad => ad.DeepClone()).ToArray());
        return new JsonObject { ["ad_info"] = matching, ["time_space"] = all["time_space"].DeepClone() }.ToJsonString();
    }

    static void reply(Stream stream, string status, string type, byte[] content)
    {
        var head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Type: {type}\r\nContent-Length: {content.Length}\r\nConnection: close\r\n\r\n");
        stream.Write(head);
        stream.Write(content);
    }
}
