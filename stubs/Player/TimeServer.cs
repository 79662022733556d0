// Time server stand-in (not the game's timestamp server): a small HTTP server on 127.0.0.1 that
// answers any GET with the current Unix time in seconds plus an offset that a session can move
// forward (the daily login and the shrine ask it for the day). Stopped, it refuses connections,
// so the game's no-connection path runs.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class TimeServer : IDisposable
{
    private TcpListener listener;
    public int Port { get; private set; }
    public long Offset;

    public string Url { get { return "http://127.0.0.1:" + Port + "/timestamp"; } }
    public bool Running { get { return listener != null; } }
    public long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds() + Interlocked.Read(ref Offset); } }

    /// <summary>Starts on the given port; 0 takes a free one, and a restart keeps the port.</summary>
    public void Start(int port)
    {
        if (listener != null) return;
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        TcpListener mine = listener;
        new Thread(() => Serve(mine)) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        if (listener == null) return;
        listener.Stop();
        listener = null;
    }

    private void Serve(TcpListener mine)
    {
        while (true)
        {
            TcpClient client;
            try { client = mine.AcceptTcpClient(); }
            catch (Exception) { return; }
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    client.ReceiveTimeout = 2000;
                    byte[] buffer = new byte[4096];
                    StringBuilder request = new StringBuilder();
                    while (!request.ToString().Contains("\r\n\r\n"))
                    {
                        int n = stream.Read(buffer, 0, buffer.Length);
                        if (n <= 0) break;
                        request.Append(Encoding.ASCII.GetString(buffer, 0, n));
                    }
                    string body = Now.ToString();
                    string response = "HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body;
                    byte[] bytes = Encoding.ASCII.GetBytes(response);
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            catch (Exception) { }
        }
    }

    public void Dispose() { Stop(); }
}
