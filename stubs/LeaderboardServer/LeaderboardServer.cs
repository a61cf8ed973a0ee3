// Stand-in for the game's leaderboard web service (the GlobalURL, FriendsURL and SubmitScoreURL of
// FacebookLeaderBoard): a small HTTP server on 127.0.0.1 only. The game POSTs JSON:
//   submitScore           {"name", "point" (text), "id" (Facebook id), "packageName", "lan"}
//                         keeps each player's best score per package;
//   getGlobalLeaderboard  {"apId", "packageName"}: every score of the package;
//   getFriendsLeaderboard {"apId", "friendList" ("id1,id2,"), "packageName"}: the scores of those
//                         ids and the player's own;
// and each answer is {"result": [{"id" (row number), "packageName", "point", "name", "picture",
// "lan"}, ...]}, best first. "picture" points back at this server (GET /picture/<id>.png answers a
// small PNG of one colour). The scores are kept in memory (and in a file, when one is given).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public sealed class LeaderboardServer
{
    class Entry
    {
        public int row { get; set; }
        public string userId { get; set; }
        public string packageName { get; set; }
        public long point { get; set; }
        public string name { get; set; }
        public string lan { get; set; }
    }

    readonly object gate = new object();
    readonly List<Entry> entries = new List<Entry>();
    readonly string storeFile;
    int lastRow;
    HttpListener listener;
    Thread worker;

    /// <param name="storeFile">Optional file that keeps the scores between runs.</param>
    public LeaderboardServer(string storeFile = null)
    {
        this.storeFile = storeFile;
        if (storeFile != null && File.Exists(storeFile))
        {
            List<Entry> saved = JsonSerializer.Deserialize<List<Entry>>(File.ReadAllText(storeFile));
            if (saved != null)
            {
                entries.AddRange(saved);
                lastRow = entries.Count == 0 ? 0 : entries.Max(e => e.row);
            }
        }
    }

    public int Port { get; private set; }

    public string BaseUrl
    {
        get { return "http://127.0.0.1:" + Port; }
    }

    public string GlobalUrl
    {
        get { return BaseUrl + "/api/getGlobalLeaderboard"; }
    }

    public string FriendsUrl
    {
        get { return BaseUrl + "/api/getFriendsLeaderboard"; }
    }

    public string SubmitScoreUrl
    {
        get { return BaseUrl + "/api/submitScore"; }
    }

    /// <summary>Starts listening on a free port of 127.0.0.1 (see Port).</summary>
    public void Start()
    {
        Port = FreePort();
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
        listener.Start();
        worker = new Thread(Serve) { IsBackground = true, Name = "Leaderboard server" };
        worker.Start();
    }

    public void Stop()
    {
        HttpListener running = listener;
        listener = null;
        if (running != null)
        {
            running.Close();
            worker.Join(2000);
            worker = null;
        }
    }

    static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    void Serve()
    {
        HttpListener running = listener;
        while (running != null && running.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = running.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                Answer(context);
            }
            catch (Exception e)
            {
                TrySend(context.Response, 500, "application/json", Error(e.Message));
            }
        }
    }

    void Answer(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url.AbsolutePath.TrimEnd('/');
        string action = path.Substring(path.LastIndexOf('/') + 1);

        if (request.HttpMethod == "GET" && path.StartsWith("/picture/", StringComparison.Ordinal))
        {
            string id = Uri.UnescapeDataString(action);
            if (id.EndsWith(".png", StringComparison.Ordinal))
            {
                id = id.Substring(0, id.Length - 4);
            }
            TrySend(context.Response, 200, "image/png", Picture(id));
            return;
        }
        byte[] body = ReadBody(request);
        JsonElement root;
        try
        {
            using (JsonDocument document = JsonDocument.Parse(body))
            {
                root = document.RootElement.Clone();
            }
        }
        catch (JsonException)
        {
            TrySend(context.Response, 400, "application/json", Error("the body is not JSON"));
            return;
        }
        if (root.ValueKind != JsonValueKind.Object)
        {
            TrySend(context.Response, 400, "application/json", Error("the body is not a JSON object"));
            return;
        }

        int status;
        string answer;
        if (action == "submitScore")
        {
            answer = Submit(root, out status);
        }
        else if (action == "getGlobalLeaderboard")
        {
            string package = Text(root, "packageName");
            status = 200;
            answer = Result(Board(package, null));
        }
        else
        {
            string package = Text(root, "packageName");
            HashSet<string> ids = new HashSet<string>(StringComparer.Ordinal);
            foreach (string id in (Text(root, "friendList") ?? string.Empty).Split(','))
            {
                if (id.Trim().Length > 0)
                {
                    ids.Add(id.Trim());
                }
            }
            string own = Text(root, "apId");
            if (!string.IsNullOrEmpty(own))
            {
                ids.Add(own);
            }
            status = 200;
            answer = Result(Board(package, ids));
        }
        TrySend(context.Response, status, "application/json", Encoding.UTF8.GetBytes(answer));
    }

    string Submit(JsonElement root, out int status)
    {
        string id = Text(root, "id");
        string package = Text(root, "packageName");
        long point;
        if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(package))
        {
            status = 400;
            return Encoding.UTF8.GetString(Error("id and packageName are needed"));
        }
        if (!long.TryParse(Text(root, "point"), out point) || point < 0)
        {
            status = 400;
            return Encoding.UTF8.GetString(Error("point is not a score"));
        }
        lock (gate)
        {
            Entry entry = entries.FirstOrDefault(e => e.userId == id && e.packageName == package);
            if (entry == null)
            {
                entry = new Entry { row = ++lastRow, userId = id, packageName = package, point = point };
                entries.Add(entry);
            }
            entry.point = Math.Max(entry.point, point);
            entry.name = Text(root, "name") ?? entry.name ?? string.Empty;
            entry.lan = Text(root, "lan") ?? entry.lan ?? string.Empty;
            if (storeFile != null)
            {
                File.WriteAllText(storeFile, JsonSerializer.Serialize(entries));
            }
            status = 200;
            return Result(new List<Entry> { entry });
        }
    }

    List<Entry> Board(string package, HashSet<string> ids)
    {
        lock (gate)
        {
            return entries
                .Where(e => e.packageName == package && (ids == null || ids.Contains(e.userId)))
                .OrderByDescending(e => e.point)
                .ThenBy(e => e.row)
                .ToList();
        }
    }

    string Result(List<Entry> board)
    {
        List<Dictionary<string, object>> result = board.Select(e => new Dictionary<string, object>
        {
            { "id", e.row },
            { "packageName", e.packageName },
            { "point", e.point },
            { "name", e.name },
            { "picture", BaseUrl + "/picture/" + Uri.EscapeDataString(e.userId) + ".png" },
            { "lan", e.lan }
        }).ToList();
        return JsonSerializer.Serialize(new Dictionary<string, object> { { "result", result } });
    }

    static string Text(JsonElement root, string name)
    {
        JsonElement value;
        if (!root.TryGetProperty(name, out value))
        {
            return null;
        }
        return value.ValueKind == JsonValueKind.String ? value.GetString()
            : value.ValueKind == JsonValueKind.Number ? value.GetRawText()
            : null;
    }

    static byte[] ReadBody(HttpListenerRequest request)
    {
        using (MemoryStream memory = new MemoryStream())
        {
            request.InputStream.CopyTo(memory);
            return memory.ToArray();
        }
    }

    static byte[] Error(string message)
    {
        return Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new Dictionary<string, string> { { "error", message } }));
    }

    static void TrySend(HttpListenerResponse response, int status, string contentType, byte[] body)
    {
        try
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
        catch (Exception)
        {
            // The client went away; nothing to tell it.
        }
    }

    /// <summary>A 16x16 PNG of one colour chosen from the player's id.</summary>
    static byte[] Picture(string id)
    {
        uint hash = 2166136261;
        foreach (char c in id)
        {
            hash = (hash ^ c) * 16777619;
        }
        byte[] rgb = { (byte)(64 + hash % 192), (byte)(64 + (hash >> 8) % 192), (byte)(64 + (hash >> 16) % 192) };
        const int size = 16;

        byte[] raw = new byte[size * (1 + size * 3)];
        for (int y = 0; y < size; y++)
        {
            int start = y * (1 + size * 3);
            raw[start] = 0;
            for (int x = 0; x < size; x++)
            {
                Array.Copy(rgb, 0, raw, start + 1 + x * 3, 3);
            }
        }
        byte[] compressed;
        using (MemoryStream memory = new MemoryStream())
        {
            using (ZLibStream zlib = new ZLibStream(memory, CompressionLevel.Optimal, true))
            {
                zlib.Write(raw, 0, raw.Length);
            }
            compressed = memory.ToArray();
        }

        using (MemoryStream png = new MemoryStream())
        {
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, size);
            WriteBigEndian(header, 4, size);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", compressed);
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
    }

    static void Chunk(Stream stream, string type, byte[] data)
    {
        byte[] length = new byte[4];
        WriteBigEndian(length, 0, data.Length);
        stream.Write(length, 0, 4);
        byte[] typed = new byte[4 + data.Length];
        Encoding.ASCII.GetBytes(type, 0, 4, typed, 0);
        Array.Copy(data, 0, typed, 4, data.Length);
        stream.Write(typed, 0, typed.Length);
        byte[] crc = new byte[4];
        WriteBigEndian(crc, 0, (int)Crc32(typed));
        stream.Write(crc, 0, 4);
    }

    static uint Crc32(byte[] data)
    {
        uint crc = 0xFFFFFFFF;
        foreach (byte b in data)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++)
            {
                crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
        }
        return ~crc;
    }

    static void WriteBigEndian(byte[] buffer, int at, int value)
    {
        buffer[at] = (byte)(value >> 24);
        buffer[at + 1] = (byte)(value >> 16);
        buffer[at + 2] = (byte)(value >> 8);
        buffer[at + 3] = (byte)value;
    }
}
