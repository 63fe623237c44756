// Stands in for the game server. It is not a game server: it listens on loopback for the
// game connection and the battle (PVP) connection, reads the frames that the client sends
// (a ushort size that counts the 4-byte header, the ushort message type, then the body),
// logs each one by its GameMsgType name, and answers a frame type with the frames that its
// reply file lists for that type. The reply file is its input:
//
//   # a comment
//   on MSG_ACCOUNT_Login                         <- a type that the client sends
//   reply MSG_ACCOUNT_LoginResult u8 0 str "ok"  <- a frame to answer with, field by field
//     u32 7                                      <- an indented line goes on with the reply above
//
// Field types: u8 i8 u16 i16 u32 i32 u64 i64 f32 f64 bool str, written in the order that the
// client's doDecode reads them, little-endian, a str as a ushort byte count and its UTF-8 bytes
// (the layout of JallaRa.Network.Utility.NetWriteBuffer). "[ FIELDS ]" writes a packet: its
// fields preceded by their ushort byte count (as NetReadBuffer.GetFixLenBytes reads it).
// More than one --replies file may be given: each adds its answers to those of the files before,
// and answers a type that an earlier file answers in its own way ("on TYPE also": after the
// earlier file's frames, e.g. a push after the role data). A value "$pvp-port" is the
// port that the battle connection listens on; a value "$got@N" is the field's type read at byte N
// of the body of the frame got (e.g. "i32 $got@2": the mark of a MSG_C2S_SyncRoundMark, echoed). A frame goes out on the connection of its kind:
// MSG_P2C_* on the battle connection, the others on the game connection (the latest of each),
// whichever connection sent the type that it answers (e.g. a battle's reward after its end).
//
// It also stands in for the game's web service (the package settings' photoServer, e.g. the couple
// diary): a plain HTTP listener on loopback that logs each request as "http METHOD /path" and
// answers a path with the body that the reply file lists for it (else 404):
//
//   on http /api/v1/diary                        <- a path that the client requests (no query)
//   reply body {"code":0,"msg":""}               <- the answer's body, the rest of the line as is
//   on http /api/v1/diary/*                      <- a path ending in "*" answers every path under it
//
//   dotnet run --project stubs/GameServer -- --replies FILE [--replies FILE ...] [--port 7000] [--pvp-port 7001] [--web-port 7080]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using JallaRa.Network;

static class Program
{
    static int Main(string[] args)
    {
        var server = new ReplyServer();
        int port = 7000, pvpPort = 7001, webPort = 7080;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--replies") server.LoadReplies(args[i + 1]);
            else if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--pvp-port") pvpPort = int.Parse(args[i + 1]);
            else if (args[i] == "--web-port") webPort = int.Parse(args[i + 1]);
        }
        server.Listen("game", port);
        server.Listen("pvp", pvpPort);
        try { server.Listen("web", webPort); }
        catch (SocketException e) { Console.WriteLine($"[server] web cannot listen on 127.0.0.1:{webPort}: {e.Message}"); }
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }
}

/// <summary>The server's work, also hosted by the tests: listens, logs each frame by name, answers from the reply files.</summary>
public class ReplyServer
{
    readonly Dictionary<string, List<string[]>> Replies = new Dictionary<string, List<string[]>>();
    // The web service's answers: a path (or a path prefix ending in "*") and its body.
    readonly Dictionary<string, string> WebReplies = new Dictionary<string, string>();
    readonly List<TcpListener> m_Listeners = new List<TcpListener>();

    /// <summary>The battle connection's port, written where a reply names "$pvp-port".</summary>
    public int PvpPort { get; private set; }

    /// <summary>The web service's port.</summary>
    public int WebPort { get; private set; }

    public int Connections;

    // The latest connection of each kind ("game", "pvp"), where a frame of that kind goes.
    readonly System.Collections.Concurrent.ConcurrentDictionary<string, Stream> m_Latest = new System.Collections.Concurrent.ConcurrentDictionary<string, Stream>();

    /// <summary>What the client sent, in order: "game MSG_...", "pvp MSG_...", "http POST /path".</summary>
    public readonly System.Collections.Concurrent.ConcurrentQueue<string> Received = new System.Collections.Concurrent.ConcurrentQueue<string>();

    /// <summary>The game connection's frames that the client sent, in order: the type's name and the body.</summary>
    public readonly System.Collections.Concurrent.ConcurrentQueue<KeyValuePair<string, byte[]>> Frames = new System.Collections.Concurrent.ConcurrentQueue<KeyValuePair<string, byte[]>>();

    /// <summary>The bodies of the web service's requests, in order.</summary>
    public readonly System.Collections.Concurrent.ConcurrentQueue<string> WebBodies = new System.Collections.Concurrent.ConcurrentQueue<string>();

    public void LoadReplies(string path)
    {
        List<string[]> current = null;
        string webPath = null;
        var listed = new HashSet<string>();
        foreach (var raw in File.ReadAllLines(path))
        {
            var words = Split(raw);
            if (words.Count == 0 || words[0].StartsWith("#")) continue;
            if (words[0] == "on" && words.Count > 2 && words[1] == "http")
            {
                current = null;
                WebReplies[webPath = words[2]] = "";
            }
            else if (webPath != null && words[0] == "reply" && words.Count > 1 && words[1] == "body")
            {
                string line = raw.Trim();
                WebReplies[webPath] = line.Substring(line.IndexOf("body", StringComparison.Ordinal) + 4).Trim();
            }
            else if (webPath != null && char.IsWhiteSpace(raw[0]))
            {
                WebReplies[webPath] += raw.Trim();
            }
            else if (words[0] == "on")
            {
                webPath = null;
                // A type that an earlier file answers is answered as this file says, or, with "also",
                // with this file's frames after the earlier ones.
                bool also = words.Count > 2 && words[2] == "also";
                if ((listed.Add(words[1]) && !also) || !Replies.TryGetValue(words[1], out current)) Replies[words[1]] = current = new List<string[]>();
            }
            else if (words[0] == "reply" && current != null)
            {
                current.Add(words.GetRange(1, words.Count - 1).ToArray());
            }
            else if (char.IsWhiteSpace(raw[0]) && current != null && current.Count > 0)
            {
                current[current.Count - 1] = current[current.Count - 1].Concat(words).ToArray();
            }
        }
    }

    static List<string> Split(string line)
    {
        var words = new List<string>();
        var sb = new StringBuilder();
        bool quoted = false, any = false;
        foreach (char c in line.Trim())
        {
            if (c == '"') { quoted = !quoted; any = true; }
            else if (char.IsWhiteSpace(c) && !quoted)
            {
                if (any) words.Add(sb.ToString());
                sb.Clear(); any = false;
            }
            else { sb.Append(c); any = true; }
        }
        if (any) words.Add(sb.ToString());
        return words;
    }

    /// <summary>Listens on the loopback port (0: any free one) and returns the port.</summary>
    public int Listen(string name, int port)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        m_Listeners.Add(listener);
        port = ((IPEndPoint)listener.LocalEndpoint).Port;
        if (name == "pvp") PvpPort = port;
        if (name == "web") WebPort = port;
        Console.WriteLine($"[server] {name} listening on 127.0.0.1:{port}");
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    Console.WriteLine($"[server] {name} connection from {client.Client.RemoteEndPoint}");
                    Interlocked.Increment(ref Connections);
                    new Thread(() => { if (name == "web") ServeWeb(client); else Serve(name, client); }) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }) { IsBackground = true }.Start();
        return port;
    }

    public void Stop()
    {
        foreach (var listener in m_Listeners) listener.Stop();
    }

    void Serve(string name, TcpClient client)
    {
        var stream = client.GetStream();
        m_Latest[name] = stream;
        var header = new byte[4];
        try
        {
            while (ReadFull(stream, header, 4))
            {
                int size = header[0] | header[1] << 8;
                ushort type = (ushort)(header[2] | header[3] << 8);
                var body = new byte[Math.Max(0, size - 4)];
                if (!ReadFull(stream, body, body.Length)) break;
                string typeName = ((GameMsgType)type).ToString();
                Console.WriteLine($"[server] {name} got {typeName} ({type}), {size} bytes");
                Received.Enqueue(name + " " + typeName);
                if (name == "game") Frames.Enqueue(new KeyValuePair<string, byte[]>(typeName, body));
                if (!Replies.TryGetValue(typeName, out var frames)) continue;
                foreach (var fields in frames)
                {
                    var frame = Encode(fields, body);
                    string kind = fields[0].StartsWith("MSG_P2C_") ? "pvp" : "game";
                    var to = kind != name && m_Latest.TryGetValue(kind, out var other) ? other : stream;
                    lock (to) to.Write(frame, 0, frame.Length);
                    Console.WriteLine($"[server] {(to == stream ? name : kind)} sent {fields[0]}, {frame.Length} bytes");
                }
            }
        }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
        Console.WriteLine($"[server] {name} connection closed");
        client.Close();
    }

    // One HTTP/1.1 request a connection: the request line, the headers, a Content-Length body;
    // the answer is the reply file's body for the path (JSON), or 404.
    void ServeWeb(TcpClient client)
    {
        try
        {
            var stream = client.GetStream();
            var head = new MemoryStream();
            int b, match = 0;
            while (match < 4 && (b = stream.ReadByte()) >= 0)
            {
                head.WriteByte((byte)b);
                match = (b == (match % 2 == 0 ? '\r' : '\n')) ? match + 1 : (b == '\r' ? 1 : 0);
            }
            string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
            string[] request = lines[0].Split(' ');
            if (request.Length < 2) return;
            int length = 0;
            foreach (string line in lines)
                if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15).Trim());
            var content = new byte[length];
            ReadFull(stream, content, length);
            string path = request[1].Split('?')[0];
            Console.WriteLine($"[server] http got {request[0]} {request[1]} {Encoding.UTF8.GetString(content)}");
            WebBodies.Enqueue(Encoding.UTF8.GetString(content));
            Received.Enqueue("http " + request[0] + " " + path);
            string body = null;
            if (!WebReplies.TryGetValue(path, out body))
                foreach (var kv in WebReplies)
                    if (kv.Key.EndsWith("*") && path.StartsWith(kv.Key.TrimEnd('*'), StringComparison.Ordinal)) body = kv.Value;
            byte[] answer = Encoding.UTF8.GetBytes(body ?? "");
            string status = body != null ? "200 OK" : "404 Not Found";
            byte[] header = Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: {answer.Length}\r\nConnection: close\r\n\r\n");
            stream.Write(header, 0, header.Length);
            stream.Write(answer, 0, answer.Length);
            Console.WriteLine($"[server] http sent {status} {body}");
        }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
        finally { client.Close(); }
    }

    static bool ReadFull(Stream stream, byte[] buffer, int count)
    {
        int read = 0;
        while (read < count)
        {
            int n = stream.Read(buffer, read, count - read);
            if (n <= 0) return false;
            read += n;
        }
        return true;
    }

    byte[] Encode(string[] fields, byte[] got)
    {
        int next = 1;
        byte[] body = Fields(fields, ref next, got);
        var type = (ushort)Enum.Parse<GameMsgType>(fields[0]);
        var frame = new MemoryStream();
        var fw = new BinaryWriter(frame);
        fw.Write((ushort)(body.Length + 4));
        fw.Write(type);
        fw.Write(body);
        return frame.ToArray();
    }

    // The fields from fields[i] on, up to the "]" that closes a packet or the end.
    byte[] Fields(string[] fields, ref int i, byte[] got)
    {
        var body = new MemoryStream();
        var w = new BinaryWriter(body);
        while (i < fields.Length)
        {
            if (fields[i] == "]") { i++; break; }
            if (fields[i] == "[")
            {
                i++;
                byte[] packet = Fields(fields, ref i, got);
                w.Write((ushort)packet.Length);
                w.Write(packet);
                continue;
            }
            string v = fields[i + 1] == "$pvp-port" ? PvpPort.ToString() : fields[i + 1];
            if (v.StartsWith("$got@")) v = Got(fields[i], got, int.Parse(v.Substring(5)));
            switch (fields[i])
            {
                case "u8": w.Write(byte.Parse(v)); break;
                case "i8": w.Write(sbyte.Parse(v)); break;
                case "bool": w.Write(bool.Parse(v)); break;
                case "u16": w.Write(ushort.Parse(v)); break;
                case "i16": w.Write(short.Parse(v)); break;
                case "u32": w.Write(uint.Parse(v)); break;
                case "i32": w.Write(int.Parse(v)); break;
                case "u64": w.Write(ulong.Parse(v)); break;
                case "i64": w.Write(long.Parse(v)); break;
                case "f32": w.Write(float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)); break;
                case "f64": w.Write(double.Parse(v, System.Globalization.CultureInfo.InvariantCulture)); break;
                case "str":
                    var bytes = Encoding.UTF8.GetBytes(v);
                    w.Write((ushort)bytes.Length);
                    w.Write(bytes);
                    break;
                default: throw new FormatException("unknown field type " + fields[i]);
            }
            i += 2;
        }
        return body.ToArray();
    }

    // The value of a field's type at byte "at" of the frame got, as a reply file would write it.
    static string Got(string type, byte[] got, int at)
    {
        var r = new BinaryReader(new MemoryStream(got, at, got.Length - at));
        var inv = System.Globalization.CultureInfo.InvariantCulture;
        switch (type)
        {
            case "u8": return r.ReadByte().ToString();
            case "i8": return r.ReadSByte().ToString();
            case "bool": return r.ReadBoolean().ToString();
            case "u16": return r.ReadUInt16().ToString();
            case "i16": return r.ReadInt16().ToString();
            case "u32": return r.ReadUInt32().ToString();
            case "i32": return r.ReadInt32().ToString();
            case "u64": return r.ReadUInt64().ToString();
            case "i64": return r.ReadInt64().ToString();
            case "f32": return r.ReadSingle().ToString("R", inv);
            case "f64": return r.ReadDouble().ToString("R", inv);
            case "str": return Encoding.UTF8.GetString(r.ReadBytes(r.ReadUInt16()));
            default: throw new FormatException("unknown field type " + type);
        }
    }
}
