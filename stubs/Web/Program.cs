// Stand-in for the web services the add-in calls that cannot be had here: the product-specification order
// service (GET {Metakat_baseurl}api/admin/Bestilling/{id}, the order as JSON) and the code-list registers named
// in codeList/defaultCodeSpace tags. It serves only what a data folder holds, on 127.0.0.1.
// Start: mono Web.exe <data folder> [port]   (port 8085 by default, the setting Metakat_baseurl's port)
//   GET /api/admin/Bestilling/{id}  -> <data folder>/api/admin/Bestilling/{id}.json as application/json
//   GET /any/path.ext               -> <data folder>/any/path.ext, content type by extension; 404 when absent
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

namespace Web
{
    public static class Program
    {
        private static readonly Dictionary<string, string> ContentTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".json", "application/json" }, { ".xml", "application/xml" }, { ".gml", "application/gml+xml" },
            { ".xsd", "application/xml" }, { ".txt", "text/plain" }, { ".html", "text/html" }
        };

        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("Usage: Web.exe <data folder> [port]");
                return;
            }
            var port = args.Length > 1 ? int.Parse(args[1]) : 8085;
            Start(args[0], port);
            Console.WriteLine("Serving " + Path.GetFullPath(args[0]) + " at http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Starts serving the folder on the port; Stop() on the listener ends it.</summary>
        public static HttpListener Start(string folder, int port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        Serve(listener.GetContext(), folder);
                    }
                    catch (Exception) when (!listener.IsListening)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Serve(HttpListenerContext context, string folder)
        {
            var path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).Trim('/');
            // An order is its id's .json file.
            if (path.StartsWith("api/admin/Bestilling/", StringComparison.OrdinalIgnoreCase))
            {
                path += ".json";
            }
            var file = Path.Combine(folder, path.Replace('/', Path.DirectorySeparatorChar));
            var response = context.Response;
            if (context.Request.HttpMethod == "GET" && File.Exists(file))
            {
                response.ContentType = ContentTypes.TryGetValue(Path.GetExtension(file), out var type) ? type : "application/octet-stream";
                var bytes = File.ReadAllBytes(file);
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            else
            {
                response.StatusCode = 404;
            }
            Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + response.StatusCode);
            response.Close();
        }
    }
}
