// A stand-in for Microsoft SQL Server used for development and tests of EvroLor Utils, not the product itself.
// Program.cs: command line (<port> <sqlite-db-file>), TCP listener on 127.0.0.1 and the per-connection TDS message loop.
using System.Net;
using System.Net.Sockets;
using System.Text;
using SqlServerStandIn;

if (args.Length != 2) { Console.Error.WriteLine("usage: SqlServerStandIn <port> <sqlite-db-file>"); return 2; }
Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
using var exec = new Executor(args[1]);
var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
listener.Start();
Console.WriteLine($"Listening on 127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}");
Console.Out.Flush();
new Thread(() =>
{
    while (true)
    {
        var client = listener.AcceptTcpClient();
        new Thread(() => new TdsSession(client, exec).Run()) { IsBackground = true }.Start();
    }
}) { IsBackground = true }.Start();
while (Console.In.Read() >= 0) { }   // runs until stdin closes
listener.Stop();
return 0;

/// <summary>One client connection: reads TDS messages and answers them.</summary>
sealed class TdsSession(TcpClient client, Executor exec)
{
    static int lastSpid = 50;
    readonly int spid = Interlocked.Increment(ref lastSpid);
    readonly NetworkStream net = client.GetStream();
    readonly Session session = new();
    int packetSize = 4096;
    byte packetId;

    public void Run()
    {
        using (client)
            try { while (Receive(out var type, out var msg, out var reset)) Handle(type, msg, reset); }
            catch (IOException) { }
    }

    /// <summary>Reads packets until the one with status EOM and returns the joined message.</summary>
    bool Receive(out byte type, out byte[] msg, out bool reset)
    {
        var ms = new MemoryStream();
        var h = new byte[8];
        (type, msg, reset) = (0, null, false);
        do
        {
            if (net.ReadAtLeast(h, 8, false) < 8) return false;
            var body = new byte[(h[2] << 8 | h[3]) - 8];
            if (net.ReadAtLeast(body, body.Length, false) < body.Length) return false;
            if (ms.Length == 0) { type = h[0]; reset = (h[1] & 0x18) != 0; }
            ms.Write(body);
        } while ((h[1] & 1) == 0);
        msg = ms.ToArray();
        return true;
    }

    void Handle(byte type, byte[] msg, bool reset)
    {
        var w = new TdsWriter();
        // The reset flag clears only NOCOUNT and the last identity here, whereas SQL Server's
        // connection reset also drops temporary tables and restores all other session settings.
        if (reset) (session.NoCount, session.Identity) = (false, null);
        var r = new TdsReader(msg);
        switch (type)
        {
            case 0x12: PreLogin(w); break;
            case 0x10: Login(msg, w); break;
            case 0x01:   // SQL batch: ALL_HEADERS, then the text
                r.Pos = (int)r.U32();
                exec.Batch(session, w, Encoding.Unicode.GetString(msg, r.Pos, msg.Length - r.Pos), null, null, null);
                break;
            case 0x03: Rpc(r, w); break;
            case 0x06: w.Done(0x20, 0, 0); break;   // attention: acknowledge
            default: w.Error(50000, $"TDS message type {type} is not supported by the stand-in."); w.Done(2, 0, 0); break;
        }
        Send(w.S.ToArray());
    }

    static void PreLogin(TdsWriter w)
    {   // VERSION 14.0.1000, ENCRYPTION = NOT_SUP, INSTOPT = 0, MARS = off; offsets and lengths are big-endian
        // Answering NOT_SUP means a client that insists on encryption cannot connect, where SQL
        // Server would negotiate TLS.
        byte[] opts = [0x00, 0x01, 0x02, 0x04], lens = [6, 1, 1, 1];
        int off = opts.Length * 5 + 1;
        for (int i = 0; i < opts.Length; off += lens[i++]) w.Raw([opts[i], (byte)(off >> 8), (byte)off, 0, lens[i]]);
        w.Raw([0xFF, 14, 0, 0x03, 0xE8, 0, 0, 0x02, 0x00, 0x00]);
    }

    void Login(byte[] m, TdsWriter w)
    {   // LOGIN7 (no sign-in check): TDS version at 4, packet size at 8, database name offset/length at 68/70
        uint version = BitConverter.ToUInt32(m, 4);
        int size = BitConverter.ToInt32(m, 8);
        string database = Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, 68), BitConverter.ToUInt16(m, 70) * 2);
        session.Db = database.Length > 0 ? database : "master";
        w.Env(1, session.Db, "master");
        w.Token(0xE3, x => { x.U8(7); x.U8(5); x.Raw(TdsWriter.Collation); x.U8(0); });
        w.Token(0xAD, x =>
        {
            x.U8(1);
            x.Raw([(byte)(version >> 24), (byte)(version >> 16), (byte)(version >> 8), (byte)version]);
            x.BVar("Microsoft SQL Server");
            x.Raw([14, 0, 0x03, 0xE8]);
        });
        int old = packetSize;
        packetSize = size is >= 512 and <= 32767 ? size : 4096;
        w.Env(4, packetSize.ToString(), old.ToString());
        w.Done(0, 0, 0);
    }

    void Rpc(TdsReader r, TdsWriter w)
    {
        r.Pos = (int)r.U32();
        int n = r.U16();
        // Only procedure id 10 (sp_executesql) is recognized; other numbered system procedures
        // such as sp_prepexec become "?", which SQL Server would run.
        string proc = n == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "?") : r.Ucs(n);
        r.U16();   // option flags
        var pars = new List<(string Name, object Value)>();
        string missing = null;   // first parameter sent with status 0x02 (default value), i.e. not supplied
        try
        {
            while (r.More && r.Peek is not (0x80 or 0xFF or 0xFE))
            {
                string name = r.Ucs(r.U8());
                if ((r.U8() & 0x02) != 0) missing ??= name;   // status flags
                pars.Add((name, r.Value()));
            }
        }
        catch (NotSupportedException e) { w.Error(50000, e.Message); w.Done(2, 0, 0, 0xFE); return; }
        if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            exec.Batch(session, w, (string)pars[0].Value, pars.Count > 1 ? (string)pars[1].Value : null, pars.Skip(2).ToList(), null, missing);
        else exec.Batch(session, w, null, null, pars.Select(p => (p.Name.Length > 0 ? p.Name : null, p.Value)).ToList(), proc);
    }

    void Send(byte[] data)
    {
        var o = new MemoryStream();
        int max = packetSize - 8, off = 0;
        do
        {
            int n = Math.Min(max, data.Length - off);
            bool last = off + n == data.Length;
            o.Write([4, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), (byte)(spid >> 8), (byte)spid, ++packetId, 0]);
            o.Write(data, off, n);
            off += n;
        } while (off < data.Length);
        o.WriteTo(net);
    }
}
