/*
 * Runs a CCrawlerHDLGT crawl from the form's Shown handler and reports the outcome through
 * delegates supplied by the caller. The caller fills the public fields before showing the form:
 * the delegates, BaseUri, the credentials, VersionList, the native pointers and the cancel handle.
 * The handler copies these into the crawler and blocks until StartCrawl returns. It then masks the
 * collected info with CRestoreLib.DoMask, reports 100 percent progress, passes the result code and
 * info to HandleFinish and closes the form.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using RestoreLib.Crawler;

namespace RestoreLib
{
    /// <summary>
    /// HDL-GT/HDL-GTR用クローラー呼び出しクラス
    /// </summary>
    public partial class FormCrawlerHDLGT : System.Windows.Forms.Form
    {
        /// <summary>
        /// インスタンス
        /// </summary>
        public FormCrawlerHDLGT()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Progress呼び出しデリゲート
        /// </summary>
        public CrawlProgress HandleProgress;

        /// <summary>
        /// 完了呼び出しデリゲート
        /// </summary>
        public CrawlFinish HandleFinish;

        /// <summary>
        /// 基準URL
        /// </summary>
        public Uri BaseUri;

        /// <summary>
        /// 管理者名
        /// </summary>
        public string AdminName;

        /// <summary>
        /// 管理者パスワード
        /// </summary>
        public string AdminPassword;

        /// <summary>
        /// バージョンリスト(カンマ区切り)
        /// </summary>
        public string VersionList;

        /// <summary>
        /// ポインタ情報
        /// </summary>
        public IntPtr cbfuncptr = IntPtr.Zero;
        /// <summary>
        /// cbprogfuncptr and lpData are handed to the crawler and passed back as arguments to
        /// HandleProgress. lpData and cbfuncptr also go to HandleFinish, while cbfuncptr never
        /// reaches the crawler.
        /// </summary>
        public IntPtr cbprogfuncptr = IntPtr.Zero;
        public IntPtr lpData = IntPtr.Zero;
        /// <summary>
        /// キャンセルイベントのハンドル
        /// </summary>
        public IntPtr hCancel = IntPtr.Zero;

        /// <summary>
        /// Form表示時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormCrawlerHDLGT_Shown(object sender, EventArgs e)
        {
            CCrawlerHDLGT crawler = null;
            // resultcode starts as CRestoreLib.ERR_UNKNOWN and zalnetecinfo as null. If building
            // or running the crawler throws, HandleFinish still receives that code and a null info
            // object.
            int resultcode = CRestoreLib.ERR_UNKNOWN;
            Xml.CXmlZalnetec zalnetecinfo = null;
            try
            {
                crawler = new CCrawlerHDLGT();
                // The crawler shares the same HandleProgress delegate, so progress reported during
                // the crawl goes to the delegate that later receives the final 100.
                crawler.HandleProgress = this.HandleProgress;
                crawler.cbprogfuncptr = this.cbprogfuncptr;
                crawler.lpData = this.lpData;
                crawler.hCancel = this.hCancel;
                crawler.VersionList = this.VersionList;

                // 巡回(終わるまで戻らない)
                crawler.StartCrawl(this.BaseUri, this.AdminName, this.AdminPassword);

                // The result code and info are read only after StartCrawl returns without
                // throwing.
                resultcode = crawler.ResultCode;
                zalnetecinfo = crawler.ZalnetecInfo;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.StackTrace);
            }

            // マスク情報を上書き
            CRestoreLib.DoMask(zalnetecinfo);

            // DoMask runs even when the crawl failed and zalnetecinfo is null. The progress and
            // finish calls are skipped only for delegates that were left unset.
            if (HandleProgress != null)
            {
                HandleProgress(100, this.cbprogfuncptr, this.lpData);
            }
            if (HandleFinish != null)
            {
                HandleFinish(resultcode, zalnetecinfo, this.cbfuncptr, this.lpData);
            }
            // The form lives for exactly one crawl, and HandleFinish has already run by the time
            // it closes.
            this.Close();
        }
    }
}
