// Stand-in for the framework correction request service the program uploads to (FWChangeRequestService.Upload):
// listens on this machine and keeps every request it receives as an XML file in a folder.
// Usage: FWChangeRequestServer [prefix] [folder]   (defaults: http://127.0.0.1:8087/fwchange/ and ./FWChangeRequests)
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace FWChangeRequestServer
{
    internal static class Program
    {
        private static int _Received;

        private static int Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8087/fwchange/";
            string folder = Path.GetFullPath(args.Length > 1 ? args[1] : "FWChangeRequests");
            Directory.CreateDirectory(folder);

            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                Console.WriteLine("Listening on " + prefix + ", storing requests in " + folder);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; listener.Stop(); };
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (HttpListenerException)
                    {
                        break;
                    }
                    Handle(context, folder);
                }
            }
            return 0;
        }

        private static void Handle(HttpListenerContext context, string folder)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                if (context.Request.HttpMethod != "POST")
                {
                    Reply(response, HttpStatusCode.MethodNotAllowed, "POST a correction request.");
                    return;
                }
                var document = new XmlDocument();
                using (var reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding ?? Encoding.UTF8))
                    document.Load(reader);
                XmlElement root = document.DocumentElement;
                if (root == null || root.Name != "FWChangeRequest" || string.IsNullOrWhiteSpace(root["Title"]?.InnerText))
                {
                    Reply(response, HttpStatusCode.BadRequest, "Not a correction request (FWChangeRequest with a Title).");
                    return;
                }
                string name = "FWChangeRequest_" + DateTime.UtcNow.ToString("yyyyMMdd_HHmmss_fff") + "_" + Interlocked.Increment(ref _Received) + ".xml";
                document.Save(Path.Combine(folder, name));
                Console.WriteLine("Received '" + root["Title"].InnerText + "' -> " + name);
                Reply(response, HttpStatusCode.Created, name);
            }
            catch (XmlException ex)
            {
                Reply(response, HttpStatusCode.BadRequest, "Malformed XML: " + ex.Message);
            }
        }

        private static void Reply(HttpListenerResponse response, HttpStatusCode status, string text)
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            response.StatusCode = (int)status;
            response.ContentType = "text/plain; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
