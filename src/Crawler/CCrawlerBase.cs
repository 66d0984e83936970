/*
 * Base class for crawlers that drive a CStealthBrowser through a device's web pages. The
 * constructor creates the browser, the crawl list and an empty CXmlZalnetec, and hooks the
 * browser's DocumentCompleted so that each loaded page is raised again as DocCompleted with its
 * HtmlDocument. Subclasses implement StartCrawl and report through StatusText, LogText and
 * ResultCode. IsPageError maps the browser's own error pages to CRestoreLib codes. VersionList
 * converts between a comma-separated string and an array.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RestoreLib;
using RestoreLib.Xml;

namespace RestoreLib.Crawler
{
    /// <summary>
    /// Crawler情報基本クラス
    /// </summary>
    abstract class CCrawlerBase
    {
        public delegate void DocCompletedEventHandler(object sender, DocCompletedEventArgs e);

        // global variables
        public CrawlProgress HandleProgress = null;

        /// <summary>
        /// Created in the constructor and shared by the subclasses and the completion handler.
        /// </summary>
        protected CStealthBrowser stealthBrowser = null;

        protected List<string> crawllist = null;

        /// <summary>
        /// Index 0 is Sunday, which follows the order of .NET DayOfWeek values.
        /// </summary>
        public static string[] DAY_OF_WEEK = { "Sunday","Monday","Tuesday","Wednesday","Thursday","Friday","Saturday" };
        public static string[] DAY_OF_WEEK_SHORT = { "Sun","Mon","Tue","Wed","Thu","Fri","Sat" };

        /// <summary>
        /// Only code in this assembly can construct it. It carries the document that was current
        /// when the page finished loading.
        /// </summary>
        public class DocCompletedEventArgs : System.EventArgs
        {
            private HtmlDocument objDoc;

            internal DocCompletedEventArgs(HtmlDocument oDoc)
            {
                objDoc = oDoc;
            }

            public HtmlDocument Doc
            {
                get
                {
                    return objDoc;
                }
            }
        }

        public CCrawlerBase()
        {
            try
            {
                stealthBrowser = new CStealthBrowser();
                crawllist = new List<string>();

                // Starts as an empty object rather than null, so subclasses can fill it directly.
                zalnetecInfo = new CXmlZalnetec();
            }
            catch (Exception ex)
            {
                throw;
            }
            if (stealthBrowser != null)
            {
                // The subscription is made once per instance, so every completed navigation
                // reaches the handler below.
                stealthBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(WebBrowser_DocumentComplete);
            }
        }

        /// <summary>
        /// If reading Document throws, the trace is logged and no DocCompleted is raised for that
        /// page.
        /// </summary>
        private void WebBrowser_DocumentComplete(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            Console.WriteLine("CCrawlerBase:DocumentComplete");
            HtmlDocument doc = null;
            try
            {
                doc = stealthBrowser.Document;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                return;
            }
            DocCompletedEventArgs args = new DocCompletedEventArgs(doc);
            // The event is raised only when there is at least one subscriber.
            if (deleg_DocCompleted != null)
                deleg_DocCompleted(this, args);
        }

        /// <summary>
        /// Zalnetecの情報を取得します
        /// </summary>
        private CXmlZalnetec zalnetecInfo;
        public CXmlZalnetec ZalnetecInfo
        {
            get { return zalnetecInfo; }
            set { zalnetecInfo = value; }
        }

        /// <summary>
        /// 接続先URIを受け取ります
        /// </summary>
        private System.Uri baseUri;
        public System.Uri BaseUri
        {
            get { return baseUri; }
            set { baseUri = value; }
        }

        public abstract bool StartCrawl(Uri baseuri, string adminname, string adminpasswd);

        private string adminName;
        public string AdminName
        {
            get { return adminName; }
            set { adminName = value; }
        }

        private string adminPassword;
        public string AdminPassword
        {
            get { return adminPassword; }
            set { adminPassword = value; }
        }

        /// <summary>
        /// 状態を送信します
        /// </summary>
        private string statusText;
        public string StatusText
        {
            get { return statusText; }
            set { statusText = value; }
        }

        /// <summary>
        /// ログ情報を送信します
        /// </summary>
        private string logText;
        public string LogText
        {
            get { return logText; }
            set { logText = value; }
        }

        /// <summary>
        /// 結果コードを送信します
        /// </summary>
        private int m_ResultCode;
        public int ResultCode
        {
            get { return m_ResultCode; }
            set { m_ResultCode = value; }
        }

        /// <summary>
        /// DocumentComplete送信を登録します
        /// </summary>
        private DocCompletedEventHandler deleg_DocCompleted;
        /// <summary>
        /// Explicit accessors over a private delegate let the class check it for null and invoke it
        /// directly.
        /// </summary>
        public event DocCompletedEventHandler DocCompleted
        {
                add
                {
                        deleg_DocCompleted += value;
                }
                remove
                {
                        deleg_DocCompleted -= value;
                }
        }

        // ログファイルの記録
        protected void writeLog(string text)
        {
            // Appends the text with CRLF. LogText starts null, and null plus a string gives just
            // that string.
            LogText += text + "\r\n";
        }

        // 対象ページがエラーかどうか判定する
        protected bool IsPageError(string checkabspath, string checkbody)
        {
            // These names are the browser's built-in error pages. ResultCode is set only when one
            // matches and is otherwise left unchanged.
            if (checkabspath.EndsWith("http_404_webOC.htm"))
            {
                ResultCode = CRestoreLib.ERR_INVALIDPAGE;
                return true;
            }
            if (checkabspath.EndsWith("dnserrordiagoff_webOC.htm"))
            {
                ResultCode = CRestoreLib.ERR_HOSTNOTFOUND;
                return true;
            }
            return false;
        }

        protected string[] m_VersionList = null;
        private char[] separater = { ',' };

        /// <summary>
        /// The setter removes empty entries, so "a,,b" is stored as two items and read back as
        /// "a,b". Null is stored as null and read back as "".
        /// </summary>
        public string VersionList
        {
            get
            {
                if (m_VersionList != null)
                    return String.Join(",", m_VersionList);
                return "";
            }
            set
            {
                if (value != null)
                    m_VersionList = value.Split(separater, StringSplitOptions.RemoveEmptyEntries);
                else
                    m_VersionList = null;
            }
        }
        public IntPtr cbprogfuncptr = IntPtr.Zero;
        public IntPtr lpData = IntPtr.Zero;
        public IntPtr hCancel = IntPtr.Zero;
    }
}
