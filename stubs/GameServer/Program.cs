// Stands in for the game server. It is not a game server: it listens on loopback for the
// game connection and the battle (PVP) connection, reads the frames that the client sends
// (a ushort size that counts the 4-byte header, the ushort message type, then the body),
// logs each one by its GameMsgType name, and answers a frame type with the frames that its
// reply file lists for that type. The reply file is its input:
//
//   # a comment
//   on MSG_ACCOUNT_Login                         <- a type that the client sends
//   reply MSG_ACCOUNT_LoginResult u8 0 str "ok"  <- a frame to answer with, field by field
//
// Field types: u8 i8 u16 i16 u32 i32 u64 i64 f32 f64 bool str, written in the order that the
// client's doDecode reads them, little-endian, a str as a ushort byte count and its UTF-8 bytes
// (the layout of JallaRa.Network.Utility.NetWriteBuffer).
//
//   dotnet run --project stubs/GameServer -- --replies FILE [--port 7000] [--pvp-port 7001]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using JallaRa.Network;

static class Program
{
    static readonly Dictionary<string, List<string[]>> Replies = new Dictionary<string, List<string[]>>();

    static int Main(string[] args)
    {
        string replyFile = null;
        int port = 7000, pvpPort = 7001;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--replies") replyFile = args[i + 1];
            else if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--pvp-port") pvpPort = int.Parse(args[i + 1]);
        }
        if (replyFile != null) LoadReplies(replyFile);
        var threads = new List<Thread> { Listen("game", port), Listen("pvp", pvpPort) };
        foreach (var t in threads) t.Join();
        return 0;
    }

    static void LoadReplies(string path)
    {
        List<string[]> current = null;
        foreach (var raw in File.ReadAllLines(path))
        {
            var words = Split(raw);
            if (words.Count == 0 || words[0].StartsWith("#")) continue;
            if (words[0] == "on")
            {
                if (!Replies.TryGetValue(words[1], out current)) Replies[words[1]] = current = new List<string[]>();
            }
            else if (words[0] == "reply" && current != null)
            {
                current.Add(words.GetRange(1, words.Count - 1).ToArray());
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

    static Thread Listen(string name, int port)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"[server] {name} listening on 127.0.0.1:{port}");
        var thread = new Thread(() =>
        {
            while (true)
            {
                var client = listener.AcceptTcpClient();
                Console.WriteLine($"[server] {name} connection from {client.Client.RemoteEndPoint}");
                new Thread(() => Serve(name, client)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true };
        thread.Start();
        return thread;
    }

    static void Serve(string name, TcpClient client)
    {
        var stream = client.GetStream();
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
                if (!Replies.TryGetValue(typeName, out var frames)) continue;
                foreach (var fields in frames)
                {
                    var frame = Encode(fields);
                    stream.Write(frame, 0, frame.Length);
                    Console.WriteLine($"[server] {name} sent {fields[0]}, {frame.Length} bytes");
                }
            }
        }
        catch (IOException) { }
        Console.WriteLine($"[server] {name} connection closed");
        client.Close();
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

    static byte[] Encode(string[] fields)
    {
        var body = new MemoryStream();
        var w = new BinaryWriter(body);
        for (int i = 1; i + 1 < fields.Length; i += 2)
        {
            string v = fields[i + 1];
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
        }
        var type = (ushort)Enum.Parse<GameMsgType>(fields[0]);
        var frame = new MemoryStream();
        var fw = new BinaryWriter(frame);
        fw.Write((ushort)(body.Length + 4));
        fw.Write(type);
        fw.Write(body.ToArray());
        return frame.ToArray();
    }
}
