/*
 * Logs in through the host's web page before reading its preset pages. StartCrawl loads the login
 * page, then polls loginFlag while pumping Windows messages. This lets ParseParameter, run from
 * DocCompleted for each loaded page, fill in and submit the form and later read the login
 * response. That handler records the session id and page mode, asks the page script to create the
 * session cookie and raises loginFlag; only then are the preset pages visited. Any handler that
 * sets ResultCode makes StartCrawl return false.
 */
using System;
using System.Net;
using System.IO;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Threading;
using RestoreLib.Xml;
using System.Web;
namespace RestoreLib.Crawler
{
    class CCrawlerTSX:CCrawlerBase
    {
        /// <summary>
        /// Only ParseParameter sets this, on the verifyLogin response; StartCrawl resets it before
        /// each login.
        /// </summary>
        private bool loginFlag = false;
        private string sid;
        public string Sid
        {
            get { return sid; }
            set { sid = value; }
        }
        private string pageMode;
        public string PageMode
        {
            get { return pageMode; }
            set { pageMode = value; }
        }
        private string domain;
        public string Domain
        {
            get { return domain; }
            set { domain = value; }
        }
        /// <summary>
        /// These pages are visited only after the login wait has ended.
        /// </summary>
        protected string[] presetpages = {
            "static/root.html"
        };
        public CCrawlerTSX()
        {
            this.DocCompleted += new CCrawlerBase.DocCompletedEventHandler(this.ParseParameter);
        }
        public override bool StartCrawl(System.Uri baseuri, string adminname, string adminpasswd)
        {
            BaseUri = baseuri;
            AdminName = adminname;
            AdminPassword = adminpasswd;
            // Reset so that a login from an earlier crawl cannot skip the wait below.
            this.loginFlag = false;

            writeLog(baseuri.Host + "へのクロールを開始します");

            //デバイス設定を取得するページをリストに登録する
            //SID取得等のためにログインを必ず成功させないといけない
            this.crawllist.Clear();

            //ルートドキュメント
            for (int i = 0; i < this.presetpages.Length; i++)
            {
                string pagepath = baseuri.AbsoluteUri + presetpages[i];
                this.crawllist.Add(pagepath);
            }
            // Loading the login page starts the chain of DocCompleted events that ParseParameter
            // handles.
            stealthBrowser.navigateAndWait(baseuri.AbsoluteUri + "static/index.html");
            DateTime to = DateTime.Now;
            while (!this.loginFlag)
            {
                // Sleeping and then calling DoEvents lets the browser events run on this thread.
                // The ResultCode check right after catches a failed login set during those events,
                // even when loginFlag was raised in the same step.
                Thread.Sleep(500);
                Application.DoEvents();
                if (this.ResultCode != 0) return false;
                //ログインできないままタイムアウト
                if (DateTime.Now - to > stealthBrowser.TimeOut)
                {
                    // The wait counts from the start of polling and reuses the browser's page
                    // timeout; running out without a login is reported as ERR_INVALIDPAGE.
                    this.ResultCode = RestoreLib.CRestoreLib.ERR_INVALIDPAGE;
                    return false;
                }
            }

            //クロール開始
            Console.WriteLine("クロール開始");
            for (int i = 0; i < this.crawllist.Count; i++)
            {
                this.stealthBrowser.navigateAndWait(this.crawllist[i]);
                if (this.ResultCode != 0) return false;
            }

            return true;
        }

        /// <summary>
        /// Dispatches on the loaded URI. The base URI and any index.html page get the login form
        /// filled in and submitted, and the verifyLogin response is parsed; other pages pass
        /// through after the error check.
        /// </summary>
        private void ParseParameter(object sender, CCrawlerBase.DocCompletedEventArgs e)
        {
            //InitDocumentが終了して.Documentにアクセスできるときに呼び出される
            writeLog("処理中： " + e.Doc.Url.AbsolutePath);

            string targeturi = e.Doc.Url.AbsoluteUri;

            // Once an error is recorded, later pages are ignored.
            if (this.ResultCode != 0) return;

            //応答ページイベントをテストしてエラーなら抜ける
            if (this.IsPageError(targeturi, e.Doc.Body.InnerText)) return;

            Console.WriteLine("targetdoc:" + targeturi);
            // Only whether a cookie exists is printed; its value is replaced by asterisks.
            Console.WriteLine("Cookie:" + (string.IsNullOrEmpty(e.Doc.Cookie) ? "" : "***"));
            writeLog("InnerHtml:" + e.Doc.Body.InnerHtml);

            if (targeturi.Equals(this.BaseUri.AbsoluteUri))
            {
                HtmlElement user = e.Doc.GetElementById("user");
                HtmlElement password = e.Doc.GetElementById("password");
                // The form fields are found by element id. If the button is not found, nothing is
                // submitted and StartCrawl waits until its timeout.
                HtmlElement loginBtn = e.Doc.GetElementById("ext-gen23");
                if (user != null)
                {
                    user.SetAttribute("value", this.AdminName);
                }
                if (password != null)
                {
                    password.SetAttribute("value", this.AdminPassword);
                }

                if (loginBtn != null)
                {
                    Console.WriteLine(loginBtn.OuterHtml);
                    loginBtn.InvokeMember("click");
                    return;
                }
            }
            else if (targeturi.Contains("index.html"))
            {
                HtmlElement user = e.Doc.GetElementById("user");
                HtmlElement password = e.Doc.GetElementById("password");
                // Same fill-and-click steps as for the base URI.
                HtmlElement loginBtn = e.Doc.GetElementById("ext-gen23");
                if (user != null)
                {
                    user.SetAttribute("value", this.AdminName);
                }
                if (password != null)
                {
                    password.SetAttribute("value", this.AdminPassword);
                }
                if (loginBtn != null)
                {
                    Console.WriteLine(loginBtn.OuterHtml);
                    loginBtn.InvokeMember("click");
                    return;
                }
            }
            else if (targeturi.Contains("dynamic.pl?bufaction=verifyLogin"))
            {
                string buf = e.Doc.Body.InnerHtml;
                //簡易解析：クッキー情報とログイン成功か否か
                if (!buf.StartsWith("{\"success\":true"))
                {
                    this.ResultCode = RestoreLib.CRestoreLib.ERR_LOGIN;
                }
                Regex regex1 = new Regex(@"""sid"":""([0-9a-z]+)""");
                Regex regex2 = new Regex(@"""pageMode"":([0-9]+)");
                char[] split = { ':' };
                Match result1 = regex1.Match(buf);
                if (result1.Success)
                {
                    // The match looks like "sid":"a1b2"; splitting on ':' gives the quoted key and
                    // the quoted value, and removing the quotes from the second part leaves a1b2.
                    string[] t = result1.Value.Split(split);
                    this.Sid = t[1].Replace("\"", "");
                }
                Match result2 = regex2.Match(buf);
                if (result2.Success)
                {
                    // "pageMode":3 splits to a bare 3, which is kept as text.
                    string[] t = result2.Value.Split(split);
                    this.PageMode = t[1];
                }
                this.Domain = e.Doc.Domain;
                HttpCookie cookie = new HttpCookie(this.AdminName);
                cookie.Value = this.Sid + "_ja_" + this.PageMode;

                cookie.Expires = DateTime.Now + new TimeSpan(0, 10, 0);
                cookie.Path = "/";
                cookie.Domain = e.Doc.Domain;
                cookie.Secure = false;

                // These are the arguments for the page's own createCookie script: user name,
                // session id, "10", "ja" and page mode.
                string[] arg = { AdminName, Sid, "10", "ja", PageMode };

                e.Doc.InvokeScript("createCookie", arg);
                // Raising the flag ends the polling loop in StartCrawl.
                this.loginFlag = true;
            }
        }
    }
}
