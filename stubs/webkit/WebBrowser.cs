// STAND-IN: the browser engine behind Mono's WebBrowser control.
//
// On Windows the WebBrowser control is Internet Explorer. Mono's WebBrowser needs an engine,
// and none is installed here. With MONO_BROWSER_ENGINE=webkit, Mono.WebBrowser loads the
// assembly named mono-webkit and creates Mono.WebKit.WebBrowser; this is that class. It fetches
// pages over HTTP (one CookieContainer), parses them with HtmlAgilityPack, and shows the DOM the
// way Internet Explorer shows it to .NET code (see Dom.cs). It has no script engine and draws
// nothing: members that Mono's WebBrowser, HtmlDocument and HtmlElement do not call throw
// NotSupportedException.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
    public class WebBrowser : IWebBrowser, INavigation
    {
        /// <summary>The page shown for an HTTP error status, under Internet Explorer's name.</summary>
        public const string HttpErrorPage = "res://ieframe.dll/http_404_webOC.htm";
        /// <summary>The page shown when the host cannot be reached, under Internet Explorer's name.</summary>
        public const string NoHostPage = "res://ieframe.dll/dnserrordiagoff_webOC.htm";

        private Control owner;
        private readonly CookieContainer cookies = new CookieContainer();
        private Document document;
        private int navigation;
        private bool offline;

        public bool Load(IntPtr handle, int width, int height)
        {
            owner = Control.FromHandle(handle);
            return owner != null;
        }

        public bool Initialized
        {
            get { return owner != null; }
        }

        public IDocument Document
        {
            get { return document; }
        }

        public INavigation Navigation
        {
            get { return this; }
        }

        public bool Offline
        {
            get { return offline; }
            set { offline = value; }
        }

        // Nothing is drawn, so showing, focusing and sizing the control change nothing here.
        public void Activate() { }
        public void Deactivate() { }
        public void FocusIn(FocusOption focus) { }
        public void FocusOut() { }
        public void Resize(int width, int height) { }

        public void Shutdown()
        {
            Stop();
        }

        public void Go(string url)
        {
            Go(url, LoadFlags.None);
        }

        /// <summary>
        /// Returns at once. LoadStarted is raised on the UI thread, the page is fetched on a worker
        /// thread, and LoadCommited and LoadFinished follow on the UI thread once the document is
        /// in place. A later Go or Stop drops the events of an earlier load.
        /// </summary>
        public void Go(string url, LoadFlags flags)
        {
            int id = Interlocked.Increment(ref navigation);
            owner.BeginInvoke(new MethodInvoker(delegate
            {
                if (id != navigation)
                    return;
                if (LoadStarted != null)
                    LoadStarted(this, new LoadStartedEventArgs(url, ""));
            }));
            ThreadPool.QueueUserWorkItem(delegate
            {
                string finalUrl;
                string html = Fetch(url, out finalUrl);
                owner.BeginInvoke(new MethodInvoker(delegate
                {
                    if (id != navigation)
                        return;
                    document = new Document(html, finalUrl, cookies);
                    if (LoadCommited != null)
                        LoadCommited(this, new LoadCommitedEventArgs(finalUrl));
                    if (LoadFinished != null)
                        LoadFinished(this, new LoadFinishedEventArgs(finalUrl));
                }));
            });
        }

        /// <summary>
        /// Loads the current page again; with no page yet there is nothing to load. Mono's
        /// WebBrowser calls this whenever the control is shown or hidden.
        /// </summary>
        public void Reload()
        {
            if (document != null)
                Go(document.Url);
        }

        public void Reload(ReloadOption option)
        {
            Reload();
        }

        public void Stop()
        {
            Interlocked.Increment(ref navigation);
        }

        /// <summary>
        /// Fetches a page. A failed load gives Internet Explorer's error page: the HTTP error page
        /// for an error status, the host-not-found page when no answer came.
        /// </summary>
        private string Fetch(string url, out string finalUrl)
        {
            finalUrl = url;
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
                return "<html><head></head><body></body></html>";
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                request.CookieContainer = cookies;
                request.AllowAutoRedirect = true;
                request.Timeout = 30000;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    finalUrl = response.ResponseUri.AbsoluteUri;
                    return Read(response);
                }
            }
            catch (WebException ex)
            {
                if (ex.Response != null)
                {
                    ex.Response.Close();
                    finalUrl = HttpErrorPage;
                    return "<html><head><title>HTTP 404 Not Found</title></head><body>このページは表示できません</body></html>";
                }
                finalUrl = NoHostPage;
                return "<html><head><title>ナビゲーションは取り消されました</title></head><body>このページは表示できません</body></html>";
            }
        }

        private static string Read(HttpWebResponse response)
        {
            Encoding encoding = Encoding.UTF8;
            if (!string.IsNullOrEmpty(response.CharacterSet))
            {
                try
                {
                    encoding = Encoding.GetEncoding(response.CharacterSet);
                }
                catch (ArgumentException)
                {
                }
            }
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), encoding))
            {
                return reader.ReadToEnd();
            }
        }

        public event LoadStartedEventHandler LoadStarted;
        public event LoadCommitedEventHandler LoadCommited;
        public event LoadFinishedEventHandler LoadFinished;

        // Raised by no page here: there is no script, input or rendering.
#pragma warning disable 0067
        public event AlertEventHandler Alert;
        public event ContextMenuEventHandler ContextMenuShown;
        public event CreateNewWindowEventHandler CreateNewWindow;
        public event EventHandler Focus;
        public event NodeEventHandler KeyDown;
        public event NodeEventHandler KeyPress;
        public event NodeEventHandler KeyUp;
        public event NodeEventHandler MouseClick;
        public event NodeEventHandler MouseDoubleClick;
        public event NodeEventHandler MouseDown;
        public event NodeEventHandler MouseEnter;
        public event NodeEventHandler MouseLeave;
        public event NodeEventHandler MouseMove;
        public event NodeEventHandler MouseUp;
        public event NavigationRequestedEventHandler NavigationRequested;
        public event ProgressChangedEventHandler ProgressChanged;
        public event SecurityChangedEventHandler SecurityChanged;
        public event StatusChangedEventHandler StatusChanged;
#pragma warning restore 0067

        public IWindow Window { get { throw new NotSupportedException(); } }
        public void ExecuteScript(string script) { throw new NotSupportedException(); }
        public void Render(byte[] data) { throw new NotSupportedException(); }
        public void Render(string html) { throw new NotSupportedException(); }
        public void Render(string html, string uri, string contentType) { throw new NotSupportedException(); }

        public bool CanGoBack { get { return false; } }
        public bool CanGoForward { get { return false; } }
        public int HistoryCount { get { throw new NotSupportedException(); } }
        public bool Back() { throw new NotSupportedException(); }
        public bool Forward() { throw new NotSupportedException(); }
        public void Go(int index) { throw new NotSupportedException(); }
        public void Go(int index, bool relative) { throw new NotSupportedException(); }
        public void Home() { throw new NotSupportedException(); }
    }
}
