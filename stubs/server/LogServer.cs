// Stand-in for the restaurant's web server that the printer controller reports to, on localhost:
// it keeps the status updates posted to /printer/update_log, lists them on the printer log page
// /printer/v3/logs/<restaurant_uuid>, and answers any other GET with the file of that name from
// the folder it is given, such as a receipt image.
// Start: Server.exe <port> [folder]
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace Server
{
    public class LogServer
    {
        // uuid, status and message of each update, in the order received
        public readonly ConcurrentQueue<string[]> Updates = new ConcurrentQueue<string[]>();
        private readonly HttpListener listener = new HttpListener();
        private readonly string folder;

        public LogServer(int port, string folder)
        {
            this.folder = folder;
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        static void Main(string[] args)
        {
            new LogServer(int.Parse(args[0]), args.Length > 1 ? args[1] : ".");
            Console.WriteLine("Server listening on localhost:" + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                HttpListenerRequest request = context.Request;
                string path = request.Url.AbsolutePath;
                byte[] answer;
                if (request.HttpMethod == "POST" && path == "/printer/update_log")
                {
                    answer = Encoding.UTF8.GetBytes(Record(new StreamReader(request.InputStream).ReadToEnd()));
                }
                else if (path.StartsWith("/printer/v3/logs/"))
                {
                    answer = Encoding.UTF8.GetBytes(LogPage());
                    context.Response.ContentType = "text/html";
                }
                else
                {
                    string file = Path.Combine(folder, Uri.UnescapeDataString(path.TrimStart('/')));
                    bool found = File.Exists(file);
                    answer = found ? File.ReadAllBytes(file) : new byte[0];
                    context.Response.StatusCode = found ? 200 : 404;
                }
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        private string Record(string body)
        {
            var fields = HttpUtility.ParseQueryString(body);
            string[] update = { fields["uuid"], fields["status"], fields["message"] };
            Updates.Enqueue(update);
            string text = "Recorded " + update[0] + ": status " + update[1] + ", " + update[2];
            Console.WriteLine(text);
            return text;
        }

        private string LogPage()
        {
            var html = new StringBuilder("<html><body><h1>Printer log</h1><p>Updates: <span id=\"result_count\">");
            html.Append(Updates.Count).Append("</span></p><table><tr><th>uuid</th><th>status</th><th>message</th></tr>");
            foreach (string[] update in Updates)
            {
                html.Append("<tr>");
                foreach (string field in update)
                    html.Append("<td>").Append(WebUtility.HtmlEncode(field)).Append("</td>");
                html.Append("</tr>");
            }
            return html.Append("</table></body></html>").ToString();
        }
    }
}
