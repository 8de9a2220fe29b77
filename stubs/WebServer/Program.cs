// Stand-in for the game's web server, on this machine's loopback: /opt/getTime.php answers the
// server's local date and time (current culture's format, as Convert.ToDateTime reads it back);
// any other path answers the file of that path from a folder, or 404.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class WebServerStandIn
{
    private static TcpListener listener;
    private static string root;

    /// <summary>Starts serving files from folder on 127.0.0.1:port (0 = a free port); returns the port.</summary>
    public static int Start(string folder, int port = 0)
    {
        Stop();
        root = Path.GetFullPath(folder ?? ".");
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        TcpListener own = listener;
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client;
                try { client = await own.AcceptTcpClientAsync(); } catch { return; }
                _ = Task.Run(() => Serve(client));
            }
        });
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    public static void Stop()
    {
        listener?.Stop();
        listener = null;
    }

    private static void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string[] request = (reader.ReadLine() ?? "").Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine())) { } // headers
            string path = request.Length > 1 ? Uri.UnescapeDataString(request[1].Split('?')[0]) : "/";
            string status = "200 OK", type = "text/plain; charset=utf-8";
            byte[] body;
            string file = Path.GetFullPath(Path.Combine(root, path.TrimStart('/')));
            if (path == "/opt/getTime.php")
                body = Encoding.UTF8.GetBytes(DateTime.Now.ToString());
            else if (file.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(file))
                (body, type) = (File.ReadAllBytes(file), "application/octet-stream");
            else
                (status, body) = ("404 Not Found", Encoding.UTF8.GetBytes("not found"));
            string head = "HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length
                + "\r\nConnection: close\r\n\r\n";
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            if (request[0] != "HEAD") stream.Write(body, 0, body.Length);
        }
    }

    public static void Main(string[] args)
    {
        int port = WebServerStandIn.Start(args.Length > 1 ? args[1] : ".", args.Length > 0 ? int.Parse(args[0]) : 0);
        Console.WriteLine("listening on http://127.0.0.1:" + port);
        Console.Out.Flush();
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }
}
