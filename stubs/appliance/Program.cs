// STAND-IN: the HDL-GT / HDL-GTR network disk appliance, as far as its web admin pages go.
//
// A small HTTP server on 127.0.0.1 that serves menu_admin.cgi and the gate/*.cgi pages that
// RestoreLib's HDL-GT crawler reads, from the plain HTML files in pages/ beside it. Every page
// asks for the admin password in the adminpasshtm query parameter; a wrong one gets the page
// that says so. Detail pages (share_info.cgi, group_gch.cgi) are chosen by their name query.
// The quota pages exist only on the HDL-GTR; the HDL-GT has mail sending off, with no SMTP port.
//
//   mono HdlGtAppliance.exe <port> <admin password> [--gtr]
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace HdlGtAppliance
{
    public static class Program
    {
        private static readonly Regex PageName = new Regex(@"^/(menu_admin|gate/[a-z_]+)\.cgi$");
        private static readonly Regex DetailName = new Regex(@"^[A-Za-z0-9_-]+$");

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: HdlGtAppliance.exe <port> <admin password> [--gtr]");
                return 2;
            }
            int port = int.Parse(args[0]);
            string password = args[1];
            bool gtr = args.Length > 2 && args[2] == "--gtr";
            string pages = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pages");

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine((gtr ? "HDL-GTR" : "HDL-GT") + " listening on 127.0.0.1:" + port);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context, pages, password, gtr);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex.Message);
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        private static void Answer(HttpListenerContext context, string pages, string password, bool gtr)
        {
            HttpListenerRequest request = context.Request;
            string file = PageFile(request.Url.AbsolutePath, request.QueryString["name"], gtr);
            string path = file == null ? null : Path.Combine(pages, file);
            if (path == null || !File.Exists(path))
            {
                Send(context.Response, 404, "<html><body>Not Found</body></html>");
                return;
            }
            if (request.QueryString["adminpasshtm"] != password)
            {
                path = Path.Combine(pages, "passwd_error.html");
            }
            Send(context.Response, 200, File.ReadAllText(path, Encoding.UTF8));
        }

        /// <summary>
        /// The file that holds a page: menu_admin.cgi by model, a detail page by its name query,
        /// any other gate page by its own name. Null when there is no such page.
        /// </summary>
        private static string PageFile(string absolutePath, string name, bool gtr)
        {
            Match m = PageName.Match(absolutePath);
            if (!m.Success)
            {
                return null;
            }
            string page = m.Groups[1].Value;
            if (page == "menu_admin")
            {
                return gtr ? "menu_admin_gtr.html" : "menu_admin_gt.html";
            }
            if (page.StartsWith("gate/quota_") && !gtr)
            {
                return null;
            }
            if (page == "gate/mailconfig" && !gtr)
            {
                return "gate/mailconfig_gt.html";
            }
            if (page == "gate/share_info" || page == "gate/group_gch")
            {
                if (name == null || !DetailName.IsMatch(name))
                {
                    return null;
                }
                page += "_" + name;
            }
            return page + ".html";
        }

        private static void Send(HttpListenerResponse response, int status, string html)
        {
            byte[] body = Encoding.UTF8.GetBytes(html);
            response.StatusCode = status;
            response.ContentType = "text/html; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }
    }
}
