// Stand-in for the app's HTTP backend: a small server on 127.0.0.1 (POST /sns/<endpoint>, GET /sns/<file>, GET /wt/<file>@!<style>).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace SoftServer
{
    // One POST: its text fields and its file parts (part name = field name), and the user its token names.
    public class Req
    {
        public readonly Dictionary<string, string> Form = new Dictionary<string, string>();
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public User User;
        public string Value(string k) { string v; return Form.TryGetValue(k, out v) ? v : null; }
        public string Text(string k) { return Value(k) ?? ""; }
        public int Int(string k) { int v; int.TryParse(Value(k), out v); return v; }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            Store.Load(Path.Combine(AppContext.BaseDirectory, "Data"));
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("listening on http://127.0.0.1:" + port + "/sns/");
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        static void Serve(HttpListenerContext ctx)
        {
            HttpListenerResponse res = ctx.Response;
            try
            {
                string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
                string type = "text/plain; charset=utf-8";
                byte[] body = null;
                if (ctx.Request.HttpMethod == "POST" && path.StartsWith("/sns/"))
                {
                    Req req = ReadForm(ctx.Request);
                    string reply;
                    lock (Store.Lock) reply = Endpoints.Handle(path.Substring(5), req);
                    if (reply != null) body = Encoding.UTF8.GetBytes(reply);
                    Console.Error.WriteLine("[server] POST " + path + " -> " + (reply == null ? "404" : reply.Length > 60 ? reply.Substring(0, 60) + "..." : reply));
                }
                else if (ctx.Request.HttpMethod == "GET")
                {
                    string rel = path.StartsWith("/sns/") ? path.Substring(5) : path.StartsWith("/wt/") ? path.Substring(4) : "";
                    int at = rel.IndexOf("@!");
                    if (at >= 0) rel = rel.Substring(0, at);
                    lock (Store.Lock) Store.Files.TryGetValue(rel, out body);
                    if (rel.EndsWith(".png")) type = "image/png";
                }
                res.StatusCode = body == null ? 404 : 200;
                res.ContentType = type;
                body = body ?? Encoding.UTF8.GetBytes("not found");
                res.ContentLength64 = body.Length;
                res.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[server] " + e);
                res.StatusCode = 500;
            }
            try { res.Close(); } catch { }
        }

        static Req ReadForm(HttpListenerRequest request)
        {
            Req req = new Req();
            MemoryStream ms = new MemoryStream();
            request.InputStream.CopyTo(ms);
            byte[] b = ms.ToArray();
            string ct = request.ContentType ?? "";
            Match bm = Regex.Match(ct, "boundary=\"?([^\";]+)\"?");
            if (!ct.StartsWith("multipart/form-data") || !bm.Success)
            {
                var q = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(b));
                foreach (string k in q.AllKeys) if (k != null) req.Form[k] = q[k];
                return req;
            }
            // Latin-1 maps bytes to chars one to one, so file parts survive the split unchanged.
            Encoding latin = Encoding.Latin1;
            foreach (string part in latin.GetString(b).Split("--" + bm.Groups[1].Value))
            {
                int h = part.IndexOf("\r\n\r\n");
                if (h < 0) continue;
                string head = part.Substring(0, h), data = part.Substring(h + 4);
                if (data.EndsWith("\r\n")) data = data.Substring(0, data.Length - 2);
                Match nm = Regex.Match(head, ";\\s*name=(\"[^\"]*\"|[^;\\r\\n]*)");
                if (!nm.Success) continue;
                string key = nm.Groups[1].Value.Trim('"');
                bool file = head.Contains("filename=") || Regex.IsMatch(head, "Content-Type:\\s*(image/|application/octet-stream)", RegexOptions.IgnoreCase);
                if (file) req.Files[key] = latin.GetBytes(data);
                else req.Form[key] = Encoding.UTF8.GetString(latin.GetBytes(data));
            }
            return req;
        }
    }

    // Makes a small valid PNG of one colour (8-bit RGB), for the login set and the AD pictures.
    public static class Png
    {
        public static byte[] Make(int w, int h, uint rgb)
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + w * 3];
                for (int x = 0; x < w; x++)
                {
                    row[1 + x * 3] = (byte)(rgb >> 16);
                    row[2 + x * 3] = (byte)(rgb >> 8);
                    row[3 + x * 3] = (byte)rgb;
                }
                for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
            }
            MemoryStream o = new MemoryStream();
            o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            WriteUInt32BigEndian(ihdr, 0, (uint)w);
            WriteUInt32BigEndian(ihdr, 4, (uint)h);
            ihdr[8] = 8;
            ihdr[9] = 2;
            Chunk(o, "IHDR", ihdr);
            Chunk(o, "IDAT", raw.ToArray());
            Chunk(o, "IEND", new byte[0]);
            return o.ToArray();
        }

        static void WriteUInt32BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static void Chunk(Stream o, string type, byte[] data)
        {
            byte[] buf = new byte[12 + data.Length];
            WriteUInt32BigEndian(buf, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, buf, 4);
            Array.Copy(data, 0, buf, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= buf[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            WriteUInt32BigEndian(buf, 8 + data.Length, ~crc);
            o.Write(buf, 0, buf.Length);
        }
    }
}
