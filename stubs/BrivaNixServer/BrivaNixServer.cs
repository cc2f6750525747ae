// Stand-in for the guild/war HTTP server (game server): a small HTTP server on 127.0.0.1 that answers the game's competitor and war-session calls from the match records posted to it this run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BrivaNix;
using Newtonsoft.Json;

// Paths (the request is the JSON in the query parameter p, as BrivaNixAPI sends it):
//   GET  /pvp/LoadCompetitor  -> LoadPvpCompetitorResponse   GET /war/LoadCompetitor -> LoadWarCompetitorResponse
//   GET  /war/GetSessionInfo  -> GetWarSessionInfoResponse
//   POST /pvp/SavePlayInfo, /war/SavePlayInfo  (body: a LevelInfo JSON) record a player's match; competitors are only these records.
public static class BrivaNixServer
{
    private static HttpListener listener;
    private static string baseUrl;
    private static readonly object gate = new object();
    private static readonly List<LevelInfo> pvpRecords = new List<LevelInfo>();
    private static readonly List<LevelInfo> warRecords = new List<LevelInfo>();

    // Starts the server on a free port (once) and returns its base URL, e.g. http://127.0.0.1:5123; every call starts a
    // new run: no records.
    public static string Start()
    {
        lock (gate)
        {
            pvpRecords.Clear();
            warRecords.Clear();
        }
        if (listener != null) return baseUrl;
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        baseUrl = "http://127.0.0.1:" + port;
        listener = new HttpListener();
        listener.Prefixes.Add(baseUrl + "/");
        listener.Start();
        HttpListener l = listener;
        Task.Run(async () =>
        {
            while (l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await l.GetContextAsync(); }
                catch (Exception) { break; }
                Handle(ctx);
            }
        });
        return baseUrl;
    }

    public static void Stop()
    {
        if (listener == null) return;
        listener.Close();
        listener = null;
        baseUrl = null;
    }

    private static void Handle(HttpListenerContext ctx)
    {
        int status = 200;
        string body;
        try
        {
            string path = ctx.Request.Url.AbsolutePath;
            string p = ctx.Request.QueryString["p"];
            bool post = ctx.Request.HttpMethod == "POST";
            if (post && (path == "/pvp/SavePlayInfo" || path == "/war/SavePlayInfo"))
            {
                string json;
                using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) json = r.ReadToEnd();
                LevelInfo info = JsonConvert.DeserializeObject<LevelInfo>(json);
                if (info == null) throw new FormatException("empty play info");
                lock (gate) (path.StartsWith("/pvp") ? pvpRecords : warRecords).Add(info);
                body = "{}";
            }
            else if (!post && path == "/pvp/LoadCompetitor")
            {
                LoadPvpCompetitorRequest req = JsonConvert.DeserializeObject<LoadPvpCompetitorRequest>(p);
                LevelInfo found = Pick(pvpRecords, req.version, req.level, req.mode, req.levelShip, null);
                body = JsonConvert.SerializeObject(new LoadPvpCompetitorResponse { levelInfo = found, error = found == null ? "no competitor" : null });
            }
            else if (!post && path == "/war/LoadCompetitor")
            {
                LoadWarCompetitorRequest req = JsonConvert.DeserializeObject<LoadWarCompetitorRequest>(p);
                LevelInfo found = Pick(warRecords, req.version, req.level, req.mode, req.levelShip, req.shipType);
                body = JsonConvert.SerializeObject(new LoadWarCompetitorResponse { levelInfo = found, error = found == null ? "no competitor" : null });
            }
            else if (!post && path == "/war/GetSessionInfo")
            {
                body = JsonConvert.SerializeObject(new GetWarSessionInfoResponse { sessionInfo = SessionInfo() });
            }
            else
            {
                status = 404;
                body = "{\"error\":\"unknown path\"}";
            }
        }
        catch (Exception e)
        {
            status = 400;
            body = JsonConvert.SerializeObject(new { error = e.Message });
        }
        byte[] bytes = Encoding.UTF8.GetBytes(body);
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = "application/json";
        ctx.Response.ContentLength64 = bytes.Length;
        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        ctx.Response.Close();
    }

    // A record of the same version, map and mode; then the same ship (war), the nearest ship level, the latest posted.
    private static LevelInfo Pick(List<LevelInfo> records, int version, int level, int mode, int levelShip, int? shipType)
    {
        lock (gate)
        {
            LevelInfo best = records.Select((r, i) => new { r, i })
                .Where(x => x.r.version == version && x.r.level == level && x.r.mode == mode)
                .OrderBy(x => shipType.HasValue && (int)x.r.shipType != shipType.Value ? 1 : 0)
                .ThenBy(x => Math.Abs(x.r.levelShip - levelShip))
                .ThenByDescending(x => x.i)
                .Select(x => x.r).FirstOrDefault();
            return best == null ? null : JsonConvert.DeserializeObject<LevelInfo>(JsonConvert.SerializeObject(best));
        }
    }

    // Sessions last one hour of UTC time; info lists the ship types of the war records posted this run.
    private static WarSessionInfo SessionInfo()
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        lock (gate)
            return new WarSessionInfo
            {
                session = (int)(now / 3600),
                remainTime = (int)(3600 - now % 3600),
                info = warRecords.Select(r => (int)r.shipType).Distinct().ToArray()
            };
    }
}
