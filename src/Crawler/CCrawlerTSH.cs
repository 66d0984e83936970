/*
 * StartCrawl turns the preset relative paths into absolute URIs under the base URI and visits them
 * one by one with the browser. It stops at the first non-zero ResultCode. Each loaded page raises
 * DocCompleted, which ParseParameter handles by logging the page address.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Web;
using RestoreLib.Xml;
namespace RestoreLib.Crawler
{
    class CCrawlerTSH:CCrawlerBase
    {
        protected string[] presetpages = {
            "static/root.html"
        };
        public CCrawlerTSH()
        {
            this.AdminPassword = "";
            this.DocCompleted += new CCrawlerBase.DocCompletedEventHandler(this.ParseParameter);
        }
        public override bool StartCrawl(System.Uri baseuri, string adminname, string adminpasswd)
        {
            BaseUri = baseuri;
            AdminPassword = adminpasswd;
            writeLog(baseuri.Host + "へのクロールを開始します");

            this.crawllist.Clear();
            for (int i = 0; i < this.presetpages.Length; i++)
            {
                string pagepath = baseuri.AbsoluteUri + presetpages[i];
                this.crawllist.Add(pagepath);
            }

            for (int i = 0; i < this.crawllist.Count; i++)
            {
                this.stealthBrowser.navigateAndWait(this.crawllist[i]);
                if (this.ResultCode != 0) return false;
            }

            return true;
        }

        private void ParseParameter(object sender, CCrawlerBase.DocCompletedEventArgs e)
        {
            //InitDocumentが終了して.Documentにアクセスできるときに呼び出される
            writeLog("解析: " + e.Doc.Url.AbsoluteUri);

            string absPath = e.Doc.Url.AbsolutePath;
        }
    }
}
