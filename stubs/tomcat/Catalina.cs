// Stand-in for Apache Tomcat, as catalina.bat starts and stops it: "catalina start" deploys the
// webapps/*.war that are not unpacked yet and serves webapps/ROOT as plain HTTP on the port of each
// active HTTP/1.1 Connector of conf/server.xml, at the Engine's defaultHost; it listens on the
// Server's shutdown port for its shutdown command, which "catalina stop" sends. The folder is
// CATALINA_BASE.
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace TomcatStandIn
{
    internal static class Catalina
    {
        private static int Main(string[] args)
        {
            var home = Environment.GetEnvironmentVariable("CATALINA_BASE")
                ?? Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            var server = XDocument.Load(Path.Combine(home, "conf", "server.xml")).Element("Server");
            var shutdownPort = Int32.Parse(server.Attribute("port").Value);
            var shutdownCommand = server.Attribute("shutdown").Value;
            var service = server.Element("Service");
            var host = (string)service.Element("Engine").Attribute("defaultHost") ?? "localhost";
            var ports = service.Elements("Connector")
                .Where(c => ((string)c.Attribute("protocol") ?? "").Equals("HTTP/1.1", StringComparison.OrdinalIgnoreCase))
                .Select(c => Int32.Parse(c.Attribute("port").Value)).Distinct().ToList();
            switch (args.FirstOrDefault())
            {
                case "start":
                    Process.Start(new ProcessStartInfo(Assembly.GetExecutingAssembly().Location, "run") { UseShellExecute = false });
                    return 0;
                case "stop":
                    try
                    {
                        using (var client = new TcpClient(IPAddress.Loopback.ToString(), shutdownPort))
                        {
                            var bytes = Encoding.ASCII.GetBytes(shutdownCommand);
                            client.GetStream().Write(bytes, 0, bytes.Length);
                        }
                        return 0;
                    }
                    catch (SocketException)
                    {
                        Console.Error.WriteLine("Tomcat laeuft nicht: keine Verbindung zum Port {0}.", shutdownPort);
                        return 1;
                    }
                case "run":
                    Run(home, host, ports, shutdownPort, shutdownCommand);
                    return 0;
            }
            Console.Error.WriteLine("Aufruf: catalina start|stop|run");
            return 1;
        }

        private static void Run(string home, string host, System.Collections.Generic.List<int> ports, int shutdownPort, string shutdownCommand)
        {
            var webapps = Path.Combine(home, "webapps");
            foreach (var war in Directory.GetFiles(webapps, "*.war"))
            {
                var dir = Path.Combine(webapps, Path.GetFileNameWithoutExtension(war));
                if (!Directory.Exists(dir))
                {
                    ZipFile.ExtractToDirectory(war, dir);
                }
            }
            var address = Dns.GetHostAddresses(host).OrderBy(a => a.AddressFamily == AddressFamily.InterNetwork ? 0 : 1).First();
            foreach (var port in ports)
            {
                var listener = new TcpListener(address, port);
                listener.Start();
                new Thread(() => Serve(listener, Path.Combine(webapps, "ROOT"))) { IsBackground = true }.Start();
            }
            var shutdown = new TcpListener(IPAddress.Loopback, shutdownPort);
            shutdown.Start();
            while (true)
            {
                using (var client = shutdown.AcceptTcpClient())
                using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                {
                    var buffer = new char[shutdownCommand.Length];
                    var read = reader.ReadBlock(buffer, 0, buffer.Length);
                    if (new string(buffer, 0, read) == shutdownCommand)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>Answers GET requests with the file under ROOT ("/" is index.html), or 404.</summary>
        private static void Serve(TcpListener listener, string root)
        {
            while (true)
            {
                using (var client = listener.AcceptTcpClient())
                {
                    try
                    {
                        var stream = client.GetStream();
                        var reader = new StreamReader(stream, Encoding.ASCII);
                        var requestLine = reader.ReadLine() ?? "";
                        while (!String.IsNullOrEmpty(reader.ReadLine()))
                        {
                        }
                        var parts = requestLine.Split(' ');
                        var path = parts.Length > 1 ? Uri.UnescapeDataString(parts[1].Split('?')[0]) : "/";
                        var file = Path.GetFullPath(Path.Combine(root, path.TrimStart('/')));
                        if (Directory.Exists(file))
                        {
                            file = Path.Combine(file, "index.html");
                        }
                        var found = file.StartsWith(Path.GetFullPath(root)) && File.Exists(file);
                        var body = found ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("404 Not Found");
                        var header = String.Format("HTTP/1.0 {0}\r\nContent-Type: {1}\r\nContent-Length: {2}\r\nConnection: close\r\n\r\n",
                            found ? "200 OK" : "404 Not Found", ContentType(file), body.Length);
                        var headerBytes = Encoding.ASCII.GetBytes(header);
                        stream.Write(headerBytes, 0, headerBytes.Length);
                        stream.Write(body, 0, body.Length);
                        // The client closes first, so that no closed connection stays on this port.
                        client.ReceiveTimeout = 5000;
                        while (stream.Read(headerBytes, 0, headerBytes.Length) > 0)
                        {
                        }
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }

        private static string ContentType(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".html": return "text/html; charset=utf-8";
                case ".js": return "application/javascript; charset=utf-8";
                case ".css": return "text/css";
                default: return "application/octet-stream";
            }
        }
    }
}
