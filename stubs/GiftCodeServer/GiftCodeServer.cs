// Stand-in for the game's gift-code HTTP server (game server): a small HTTP proxy on 127.0.0.1 that answers the gift-code requests the game sends to its server's address from the codes the host sets; any other request gets 404, so nothing leaves the machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

// The game posts {gift_code, player_id, package_name, version} to <its server>/Rocket/gift_code; the start or a test points
// the process's HTTP proxy (HttpClient.DefaultProxy, which is what the machine's http_proxy setting sets) at this server.
// Answer: {"errorCode": 0 unknown code | 1 ok, "data": the gift JSON | 2 already used by this player | 4 expired}.
public static class GiftCodeServer
{
    public sealed class Code
    {
        public string gift;   // e.g. {"COIN": 500, "DIAMOND": 5} (keys of GiftCodeType)
        public DateTime end;  // UTC; the code is expired after it
    }

    // The codes the host sets (server-side data), by code.
    public static readonly Dictionary<string, Code> Codes = new Dictionary<string, Code>();
    private static readonly HashSet<string> used = new HashSet<string>();
    private static readonly object gate = new object();
    private static TcpListener listener;
    private static string baseUrl;

    // Starts the server on a free port once per process and returns its address, e.g. http://127.0.0.1:5123; every
    // call starts a new run: no code set, none used.
    public static string Start()
    {
        lock (gate)
        {
            Codes.Clear();
            used.Clear();
        }
        if (listener != null) return baseUrl;
        listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        baseUrl = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        TcpListener l = listener;
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient c;
                try { c = await l.AcceptTcpClientAsync(); }
                catch (Exception) { break; }
                _ = Task.Run(() => Serve(c));
            }
        });
        return baseUrl;
    }

    // One request per connection: the request line (a proxy gets the absolute URL), headers, a Content-Length body.
    private static void Serve(TcpClient c)
    {
        using (c)
        using (NetworkStream s = c.GetStream())
        {
            int status = 404;
            string body = "{\"error\":\"unknown path\"}";
            try
            {
                string[] line = ReadLine(s).Split(' ');
                int length = 0;
                for (string h = ReadLine(s); h.Length > 0; h = ReadLine(s))
                    if (h.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(h.Substring(15).Trim());
                byte[] content = new byte[length];
                for (int read = 0; read < length;) read += s.Read(content, read, length - read);
                string path = line[1].StartsWith("/") ? line[1] : new Uri(line[1]).AbsolutePath;
                if (line[0] == "POST" && path == "/Rocket/gift_code")
                {
                    body = Answer(JObject.Parse(Encoding.UTF8.GetString(content)));
                    status = 200;
                }
            }
            catch (Exception e)
            {
                status = 400;
                body = JsonConvert.SerializeObject(new { error = e.Message });
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : " Error") + "\r\nContent-Type: application/json\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n");
            s.Write(head, 0, head.Length);
            s.Write(bytes, 0, bytes.Length);
        }
    }

    private static string Answer(JObject req)
    {
        string code = (string)req["gift_code"], player = (string)req["player_id"];
        lock (gate)
        {
            Code found;
            if (code == null || !Codes.TryGetValue(code, out found)) return "{\"errorCode\":0}";
            if (DateTime.UtcNow > found.end) return "{\"errorCode\":4}";
            if (!used.Add(code + "\n" + player)) return "{\"errorCode\":2}";
            return JsonConvert.SerializeObject(new { errorCode = 1, data = found.gift });
        }
    }

    private static string ReadLine(Stream s)
    {
        StringBuilder sb = new StringBuilder();
        for (int b = s.ReadByte(); b != -1 && b != '\n'; b = s.ReadByte())
            if (b != '\r') sb.Append((char)b);
        return sb.ToString();
    }
}
