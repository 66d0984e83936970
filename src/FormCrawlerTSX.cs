/*
 * Drives a hidden WebBrowser through a device's web administration pages to log in, read its
 * settings into a CXmlZalnetec tree, and report the outcome through the HandleProgress and
 * HandleFinish delegates. FormCrawlerTSX_Shown queues the index page, timer1 starts one queued
 * navigation per tick, and webBrowser1_DocumentCompleted passes each loaded URL to CrawlData,
 * which reads the reply and queues the next request, so pages are fetched strictly one after
 * another. timer2 fills in and submits the login form while the index page is shown. timer3 waits
 * for the browser to go idle, trims and masks the gathered data, and fires the finish callback.
 * Shares, groups and users are fetched one name at a time from the stackbuf list, with a fresh
 * login queued every RELOGSTEP items.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using System.Windows.Forms;
using RestoreLib.Crawler;

namespace RestoreLib
{
    /// <summary>
    /// TS-XL用クローラー呼び出しクラス
    /// </summary>
    public partial class FormCrawlerTSX : System.Windows.Forms.Form
    {
        /// <summary>
        /// インスタンス
        /// </summary>
        /// <returns></returns>
        public FormCrawlerTSX()
        {
            // The designer creates the three timers disabled, so nothing is fetched until the
            // Shown event queues the first page and switches timer1 on.
            InitializeComponent();
            try
            {
                // The result tree starts empty and CrawlData fills it in place, page by page; a
                // caller that assigns ZalnetecInfo before the form is shown replaces this
                // instance.
                this.zalnetecInfo = new Xml.CXmlZalnetec();
                // stackbuf holds the share, group or user names still waiting for a detail
                // request; its first element is always the name currently being requested.
                this.stackbuf = new List<string>();
                // navigatequeue is read only by timer1_Tick, which takes its first entry on each
                // tick, so CrawlData never navigates directly and requests run in the order they
                // were added.
                this.navigatequeue = new List<CNavigateData>();
            }
            catch (Exception ex)
            {
            }
        }

        //METHOD A内で他のメソッドをたたく場合にスタックで間接的に呼び出す
        List<CNavigateData> navigatequeue;

        /// <summary>
        /// プログレス呼び出しデリゲート
        /// Progress呼び出しデリゲート
        /// </summary>
        /// <param name="progval"></param>
        /// <param name="cbprogptr"></param>
        /// <param name="lpData"></param>
        /// <returns></returns>
        public CrawlProgress HandleProgress;

        /// <summary>
        /// 完了呼び出しデリゲート
        /// </summary>
        /// <param name="resultcode">戻り値/0:写像成功 1:写像中止 2:ログイン失敗(パスワードエラー) 3:データ取得失敗(タイムアウト)</param>
        /// <param name="zalnetecInfo">ZALNETEC情報</param>
        /// <param name="fileListInfo">ファイルデータ</param>
        /// <param name="cbfuncptr"></param>
        public CrawlFinish HandleFinish;

        /// <summary>
        /// 完了の戻り値
        /// 0:取得成功
        /// 1:取得中止
        /// 2:ログインエラー(パスワード違い)
        /// 3:取得失敗(タイムアウト)
        /// 4:ファームウェアバージョンが非対応です。
        /// </summary>
        private int resultcode;

        public const int MAXLOOPCOUNT = 10000;
        /// <summary>
        /// Every RELOGSTEP detail requests in a share, group or user run, a __RELOGIN__ entry is
        /// queued ahead of the next request. globalcounter is reset to 0 at the start of a run and
        /// incremented before requesting each item after the first, so requesting item k gives k-1;
        /// with 30, a login is queued before items 31, 61, 91 and so on.
        /// </summary>
        public const int RELOGSTEP = 30;


        /// <summary>
        /// 事前定義可能なプログレスの制御単位
        /// </summary>
        public const int PREDEFINE_PROGRESSTICK = 2;

        /// <summary>
        /// ブラウザのタイムアウト
        /// </summary>
        public const int MAXTIMEOUTCOUNT = 120;

        /// <summary>
        /// タイムアウトのカウント
        /// </summary>
        private int timoutcount = 0;

        /// <summary>
        /// 共有名称のカウント
        /// </summary>
        private int sharepagecount;
        /// <summary>
        /// The ...maxpage fields hold how many names each list reply produced and the ...pagecount
        /// fields how many detail pages have been reported; ReportProgress divides one by the other
        /// to spread each run over its quarter of the progress bar.
        /// </summary>
        private int sharemaxpage;

        /// <summary>
        /// グループのカウント
        /// </summary>
        private int grouppagecount;
        /// <summary>
        /// Set when the group list is read and used as the divisor for phase 17 in ReportProgress.
        /// </summary>
        private int groupmaxpage;
        /// <summary>
        /// ユーザーのカウント
        /// </summary>
        private int userpagecount;
        /// <summary>
        /// Set when the user list is read and used as the divisor for phase 18 in ReportProgress.
        /// </summary>
        private int usermaxpage;

        /// <summary>
        /// 基準URL
        /// </summary>
        Uri baseUri;
        /// <summary>
        /// Page paths are appended directly to AbsoluteUri, for example "static/index.html" and
        /// "dynamic.pl#getRootSettings", so the base must be the directory that holds them, ending
        /// in a slash; when it is null the Shown handler starts nothing.
        /// </summary>
        public Uri BaseUri
        {
            get
            {
                return baseUri;
            }
            set
            {
                baseUri = value;
            }
        }

        /// <summary>
        /// 管理者名
        /// </summary>
        private string adminName;
        /// <summary>
        /// timer2_Tick writes this value into the element with id "user" on each tick while the
        /// index page is shown.
        /// </summary>
        public string AdminName
        {
            get
            {
                return adminName;
            }
            set
            {
                adminName = value;
            }
        }
        /// <summary>
        /// 管理者パスワード
        /// </summary>
        private string adminPassword;
        /// <summary>
        /// timer2_Tick writes this value into the element with id "password" on each tick while the
        /// index page is shown.
        /// </summary>
        public string AdminPassword
        {
            get
            {
                return adminPassword;
            }
            set
            {
                adminPassword = value;
            }
        }

        /// <summary>
        /// ZALNETECXML情報
        /// </summary>
        Xml.CXmlZalnetec zalnetecInfo;
        /// <summary>
        /// The same object is handed to HandleFinish by timer3_Tick after sections have been
        /// cleared and CRestoreLib.DoMask has run on it.
        /// </summary>
        public Xml.CXmlZalnetec ZalnetecInfo
        {
            get
            {
                return zalnetecInfo;
            }
            set
            {
                zalnetecInfo = value;
            }
        }

        /// <summary>
        /// ログインエラー
        /// </summary>
        bool loginError;
        public bool LoginError
        {
            get
            {
                return loginError;
            }
            set
            {
                loginError = value;
            }
        }

        /// <summary>
        /// DNSエラー
        /// </summary>
        bool dnsError;
        public bool DnsError
        {
            get
            {
                return dnsError;
            }
            set
            {
                dnsError = value;
            }
        }

        /// <summary>
        /// HTTPエラー
        /// </summary>
        bool httpError;
        public bool HttpError
        {
            get
            {
                return httpError;
            }
            set
            {
                httpError = value;
            }
        }

        /// <summary>
        /// 成功フラグ
        /// </summary>
        bool success;
        /// <summary>
        /// Set true on cancel and on a normal end, false on the failure paths; the finish callback
        /// receives resultcode, not this flag.
        /// </summary>
        public bool Success
        {
            get
            {
                return success;
            }
            set
            {
                success = value;
            }
        }

        /// <summary>
        /// 名前の取得バッファのスタック先頭で使う
        /// </summary>
        private List<string> stackbuf;

        /// <summary>
        /// ポインタ情報
        /// </summary>
        public IntPtr cbfuncptr = IntPtr.Zero;
        /// <summary>
        /// cbprogfuncptr and lpData are not read here; they are passed unchanged to each
        /// HandleProgress call, and lpData together with cbfuncptr to HandleFinish.
        /// </summary>
        public IntPtr cbprogfuncptr = IntPtr.Zero;
        public IntPtr lpData = IntPtr.Zero;
        /// <summary>
        /// Wait handle checked at the start of every CrawlData call with
        /// CRestoreLib.WaitForSingleObject; while it stays IntPtr.Zero no cancel check is made.
        /// </summary>
        public IntPtr hCancel = IntPtr.Zero;

        /// <summary>
        /// 再ログイン中フラグ
        /// </summary>
        private bool m_relogin;
        /// <summary>
        /// Counts detail requests in the current share, group or user run; it is reset to 0 when
        /// each list is read and decides when a __RELOGIN__ entry is queued.
        /// </summary>
        private int globalcounter;

        /// <summary>
        /// バージョンリスト
        /// </summary>
        private string[] m_VersionList;

        /// <summary>
        /// バージョンリスト
        /// </summary>
        public string VersionList
        {
            get
            {
                // A null list reads back as an empty string rather than null.
                if (m_VersionList != null)
                {
                    // Entries are joined with commas, so a list set from "1.00,,2.00<=" reads back
                    // as "1.00,2.00<=" because the setter drops the empty entry.
                    return string.Join(",", m_VersionList);
                }
                else
                {
                    return "";
                }
            }
            set
            {
                // Each comma-separated entry is either an exact firmware version or a version
                // followed by "<=", meaning that version or a later one; CrawlData checks them in
                // order at the getRootSettings step.
                if (value != null)
                {
                    // RemoveEmptyEntries drops empty pieces, so "1.00,,2.00<=" gives two entries;
                    // whitespace around an entry is kept and becomes part of the compared text.
                    m_VersionList = value.Split(separater, StringSplitOptions.RemoveEmptyEntries);
                }
                else
                {
                    // With a null list CrawlData skips the firmware check and accepts any version.
                    m_VersionList = null;
                }
            }
        }

        /// <summary>
        /// A field initializer runs before the constructor body, so the separator exists whenever
        /// the VersionList setter is called.
        /// </summary>
        private char[] separater = new char[] { ',' };

        /// <summary>
        /// ログインダイアログのチェック
        /// </summary>
        private int checkcount;

        /// <summary>
        /// クロールメイン処理
        /// </summary>
        /// <param name="targeturl"></param>
        private void CrawlData(string targeturl)
        {
            /*
             * [終了チェック]
             */
            if (hCancel != IntPtr.Zero)
            {
                // A signalled handle returns WAIT_OBJECT_0; the wait lasts at most
                // WAITFORSINGLEOBJECT_TIMEOUT, and it is made on every completed page, so
                // cancellation is noticed at the next page load.
                if (CRestoreLib.WaitForSingleObject(hCancel, CRestoreLib.WAITFORSINGLEOBJECT_TIMEOUT) == CRestoreLib.WAIT_OBJECT_0)
                {
                    // A cancel is reported through resultcode while Success is set true, so
                    // callers tell a cancel from a failure by the code.
                    this.resultcode = CRestoreLib.ERR_USERCANCELED; // キャンセル
                    this.Success = true;
                    // Queuing __CLOSE__ and returning without queuing another request ends the
                    // crawl: timer1 reaches the sentinel next and hands over to timer3.
                    this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                    return;
                }
            }

            //static/index.html            
            //1. インデックスページ
            //2. ユーザー名・パスワードをセット
            //3. ログイン判定
            if (targeturl.EndsWith("static/index.html"))
            {
                // Phase 1 maps to 1*25/15 = 1 percent; during a re-login ReportProgress returns
                // without reporting.
                this.ReportProgress(1);
                // The index page holds the login form, so timer1 is paused to stop queued requests
                // from navigating away while timer2 fills in and submits the form; checkcount
                // restarts the give-up count for this visit.
                this.checkcount = 0;
                this.timer1.Enabled = false;// ポーリング停止
                this.timer2.Enabled = true;// ダイアログフォーカス入力
                return;
            }
            else if (targeturl.EndsWith("static/root.html"))
            {
                // Reaching root.html means the login was accepted, so queue polling resumes and
                // the form-filling timer stops.
                this.ReportProgress(2);
                this.timer1.Enabled = true;// ポーリング開始
                this.timer2.Enabled = false;// ダイアログフォーカス入力停止

                //ログイン判定
                if (!m_relogin)
                {
                    // On the first login the settings chain starts here; each later step queues
                    // the next one from its own branch.
                    this.lblStatus.Text = "ログインしました";
                    this.NavigateDynamicPage("getRootSettings", "");
                }
                else
                {
                    // After a re-login the chain is not restarted: the request queued behind
                    // __RELOGIN__ is still waiting, and clearing the flag lets timer1 send it on
                    // its next tick.
                    this.m_relogin = false;
                }
                return;
            }
            else if (targeturl.EndsWith("#getRootSettings"))
            {
                // Phase 3 maps to 3*25/15 = 5 percent.
                this.ReportProgress(3);
                // Matches a JSON object such as {"value":"X","name":"r_version"}, with spaces
                // allowed around the separators, and captures X as the group fwver.
                string fwversion = "\\{[ ]*\"value\":\"(?<fwver>[^\"]+)\"[ ]*,[ ]*\"name\":\"r_version\"[ ]*\\}";
                Regex ptnFwVersion = new Regex(fwversion);
                this.lblStatus.Text = "一般設定情報取得";
                // Every branch reads the reply as the page text and parses it with CJsonData; a
                // reply that does not parse is skipped and the chain goes on to the next page,
                // while one that parses with Success false ends the crawl with ERR_INVALIDPAGE.
                string responsebuf = this.webBrowser1.DocumentText;
                CJsonData json = new CJsonData();
                if (json.ParseJson(responsebuf))
                {
                    if (!json.Success)
                    {
                        // リトライ失敗＝ログインが通らない
                        resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        this.Success = false;
                        return;
                    }
                    // The product name is set only when this reply parses; if it stays empty,
                    // timer3_Tick turns a zero result code into ERR_INVALIDPAGE.
                    zalnetecInfo.DeviceInfo.ProductName = "TS-XL/R5";
                    // When the pattern is absent the firmware version stays unset, which
                    // timer3_Tick also turns into ERR_INVALIDPAGE.
                    if (ptnFwVersion.IsMatch(responsebuf))
                    {
                        // Only the first match in the reply is used.
                        zalnetecInfo.DeviceInfo.FirmwareVersion = ptnFwVersion.Match(responsebuf).Result("${fwver}");
                        if (m_VersionList != null)
                        {
                            bool checkok = false;
                            // Entries are tried in list order and the first that accepts the
                            // version stops the loop.
                            for (int idx = 0; idx < m_VersionList.Length; idx++)
                            {
                                if (m_VersionList[idx].EndsWith("<="))
                                {
                                    // The last two characters "<=" are cut off and the rest is
                                    // compared as text with CompareTo; for the entry "2.00<=" and
                                    // firmware "2.10", "2.00".CompareTo("2.10") is negative, so
                                    // the version is accepted.
                                    if (m_VersionList[idx].Substring(0, m_VersionList[idx].Length - 2).CompareTo(zalnetecInfo.DeviceInfo.FirmwareVersion) <= 0)
                                    {
                                        checkok = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    // Entries without "<=" must equal the firmware text exactly,
                                    // with case and length both counting.
                                    if (m_VersionList[idx].Equals(zalnetecInfo.DeviceInfo.FirmwareVersion))
                                    {
                                        checkok = true;
                                        break;
                                    }
                                }
                            }
                            // No entry accepted the version, so the crawl ends here with
                            // ERR_UNSUPPORTEDFW before any other settings are requested.
                            if (!checkok)
                            {
                                // ファームウェア未対応
                                resultcode = CRestoreLib.ERR_UNSUPPORTEDFW; //ファームウェア未対応
                                this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                                this.Success = false;
                                return;
                            }
                        }
                    }
                }

                //ホスト名
                this.NavigateDynamicPage("getHostNameSettings", "");//ホスト名

            }
            else if (targeturl.EndsWith("#getHostNameSettings"))
            {
                // Phase 4 maps to 4*25/15 = 6 percent.
                this.ReportProgress(4);
                this.lblStatus.Text = "ホスト名情報取得";
                string responsebuf = this.webBrowser1.DocumentText;
                CJsonData json = new CJsonData();
                if (json.ParseJson(responsebuf))
                {
                    if (!json.Success)
                    {
                        // リトライ失敗＝ログインが通らない
                        resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        this.Success = false;
                        return;
                    }
                    // Host name and description come from the first object of the reply.
                    zalnetecInfo.NetworkInfo.HostInfo.HostName = json.DataList[0]["hostName"];
                    zalnetecInfo.NetworkInfo.HostInfo.HostDescription = json.DataList[0]["hostDesc"];
                }
                //ボリューム情報            
                this.NavigateDynamicPage("getArrayList", "");//ボリューム情報
            }
            else if (targeturl.EndsWith("#getArrayList"))
            {
                //RAID情報
                this.ReportProgress(5);
                this.lblStatus.Text = "RAID情報取得";
                string responsebuf = this.webBrowser1.DocumentText;
                CJsonData json = new CJsonData();
                if (json.ParseJson(responsebuf))
                {
                    if (!json.Success)
                    {
                        // リトライ失敗＝ログインが通らない
                        resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        this.Success = false;
                        return;
                    }
                    // The array mode is stored upper-cased, so "raid5" becomes "RAID5".
                    zalnetecInfo.StorageInfo.RaidType = json.DataList[0]["arrayMode"].ToUpper();
                }

                this.NavigateDynamicPage("getLEDSettings", "");//LED情報
            }
            else if (targeturl.EndsWith("#getLEDSettings"))
            {
                //LED情報
                this.ReportProgress(6);
                this.lblStatus.Text = "LED情報取得";
                string responsebuf = this.webBrowser1.DocumentText;
                CJsonData json = new CJsonData();
                if (json.ParseJson(responsebuf))
                {
                    if (!json.Success)
                    {
                        // リトライ失敗＝ログインが通らない
                        resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        this.Success = false;
                        return;
                    }
                    try
                    {
                        // The led value is parsed as a number: 1 gives "low", 5 gives "high" and
                        // every other number gives "medium"; text that is not a number throws, is
                        // traced, and leaves LedType unchanged.
                        int ledcolor = Convert.ToInt32(json.DataList[0]["led"]);
                        switch (ledcolor)
                        {
                            case 1: // 緑
                                this.zalnetecInfo.SystemInfo.LedType = "low";
                                break;
                            case 5: // 青
                                this.zalnetecInfo.SystemInfo.LedType = "high";
                                break;
                            default: // 緑青
                                this.zalnetecInfo.SystemInfo.LedType = "medium";
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(ex.StackTrace);
                    }
                }

                this.NavigateDynamicPage("getServicesList", "");
            }
            else if (targeturl.EndsWith("#getServicesList"))
            {
                //サービス情報
                this.ReportProgress(7);
                this.lblStatus.Text = "共有サービス情報取得";
                string responsebuf = this.webBrowser1.DocumentText;
                CJsonData json = new CJsonData();
                //OFFなら情報なしで飛んでくる
                zalnetecInfo.NetworkInfo.ShareService.MsShare.Enabled = true;
                if (json.ParseJson(responsebuf))
                {
                    if (!json.Success)
                    {
                        // リトライ失敗＝ログインが通らない
                        resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        this.Success = false;
                        return;
                    }
                    // Apple and FTP services are only switched on when their serviceName appears;
                    // one that is absent keeps whatever value the tree already held.
                    foreach (Dictionary<string, string> dict in json.DataList)
                    {
                        if (dict["serviceName"].Equals("atalk"))
                        {
                            zalnetecInfo.NetworkInfo.ShareService.AppleShare.Enabled = true;
                        }
                        else if (dict["serviceName"].Equals("ftp"))
                        {
                            zalnetecInfo.NetworkInfo.ShareService.FtpShare.Enabled = true;
                        }
                    }
                }

                // 10.1 [IP] MyIP,MyNetMask,MyGateway,MyDNS
                this.NavigateDynamicPage("getIPSettings", "");
            }
            else if (targeturl.EndsWith("#getIPSettings"))
            {
                // Phase 8 maps to 8*25/15 = 13 percent.
                this.ReportProgress(8);
                this.lblStatus.Text = "IP情報取得";
                string responsebuf = this.webBrowser1.DocumentText;
                CJsonData json = new CJsonData();
                if (json.ParseJson(responsebuf))
                {
                    if (!json.Success)
                    {
                        // リトライ失敗＝ログインが通らない
                        resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        this.Success = false;
                        return;
                    }
                    // This type is provisional: timer3_Tick replaces it with "LAN" or "CUSTOM"
                    // from LanInfo.UseDHCP.
                    zalnetecInfo.NetworkInfo.TcpipInfo.CommonInfo.Type = "CUSTOM";
                    Dictionary<string, string> dict = json.DataList[0];
                    // Keys ending in _1 fill LanInfo and keys ending in _2 fill ExtInfo;
                    // timer3_Tick later sets ExtInfo to null, so only the LAN values and the
                    // common gateway and DNS reach the caller.
                    foreach (string vals in dict.Keys)
                    {
                        if (vals.Equals("eth_1"))
                        {
                            if (dict[vals].Equals("on"))
                            {

                            }
                        }
                        else if (vals.Equals("eth_2"))
                        {
                            if (dict[vals].Equals("on"))
                            {
                                // The second port is marked enabled only when eth_2 is "on"; any
                                // other value leaves the flag as it was.
                                zalnetecInfo.NetworkInfo.TcpipInfo.ExtInfo.Enabled = true;
                            }
                        }
                        else if (vals.Equals("ipAddr_1"))
                        {
                            zalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.IpSetting.IpAddress = dict[vals];
                        }
                        else if (vals.Equals("ipAddr_2"))
                        {
                            zalnetecInfo.NetworkInfo.TcpipInfo.ExtInfo.IpSetting.IpAddress = dict[vals];
                        }
                        else if (vals.Equals("subMsk_1"))
                        {
                            zalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.IpSetting.SubnetMask = dict[vals];
                        }
                        else if (vals.Equals("subMsk_2"))
                        {
                            zalnetecInfo.NetworkInfo.TcpipInfo.ExtInfo.IpSetting.SubnetMask = dict[vals];
                        }

                        else if (vals.Equals("dhcpStatus_1"))
                        {
                            // Only the exact text "dhcp" means DHCP; the setting type becomes
                            // "CURRENT" for DHCP and "SETTING" for any other value, such as a
                            // static address.
                            bool usedhcp = dict[vals].Equals("dhcp");
                            zalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.UseDHCP = usedhcp;
                            if (usedhcp)
                            {
                                zalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.IpSetting.Type = "CURRENT";
                            }
                            else
                            {
                                zalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.IpSetting.Type = "SETTING";
                            }
                        }
                        else if (vals.Equals("dhcpStatus_2"))
                        {
                            bool usedhcp = dict[vals].Equals("dhcp");
                            zalnetecInfo.NetworkInfo.TcpipInfo.ExtInfo.UseDHCP = usedhcp;
                            if (usedhcp)
                            {
                                zalnetecInfo.NetworkInfo.TcpipInfo.ExtInfo.IpSetting.Type = "CURRENT";
                            }
                            else
                            {
                                zalnetecInfo.NetworkInfo.TcpipInfo.ExtInfo.IpSetting.Type = "SETTING";
                            }
                        }
                        else if (vals.Equals("gtwy"))
                        {
                            zalnetecInfo.NetworkInfo.TcpipInfo.CommonInfo.Gateway = dict[vals];
                        }
                        else if (vals.Equals("primDns"))
                        {
                            zalnetecInfo.NetworkInfo.TcpipInfo.CommonInfo.DNSServer = dict[vals];
                        }
                        else if (vals.Equals("secDns"))
                        {
                        }
                    }
                }
                // 10.1 [フレームサイズ] Use,MyFrameSize
                this.NavigateDynamicPage("getEFSSettings", "");
            }
            else if (targeturl.EndsWith("#getEFSSettings"))
            {
                // Phase 9 maps to 9*25/15 = 15 percent.
                this.ReportProgress(9);
                this.lblStatus.Text = "フレームバッファ情報取得";
                /*
                {"ethFrameSize_1":"disabled","ethFrameSize_2":"disabled"}
                */
                string responsebuf = this.webBrowser1.DocumentText;
                CJsonData json = new CJsonData();
                if (json.ParseJson(responsebuf))
                {
                    if (!json.Success)
                    {
                        // リトライ失敗＝ログインが通らない
                        resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        this.Success = false;
                        return;
                    }
                    Dictionary<string, string> dict = json.DataList[0];
                    foreach (string vals in dict.Keys)
                    {
                        if (vals.Equals("ethFrameSize_1"))
                        {
                            // "disabled" stores 1500; a numeric value is mapped through the switch
                            // below, so 9694 stores 9000.
                            if (dict[vals].Equals("disabled"))
                            {
                                this.zalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.Frame.FrameSize = 1500;
                            }
                            else
                            {
                                try
                                {
                                    // A value that is not a number throws here and is traced; a
                                    // number not listed in the switch leaves FrameSize unchanged.
                                    uint val = Convert.ToUInt32(dict[vals]);
                                    switch (val)
                                    {
                                        case 1518:
                                            this.zalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.Frame.FrameSize = 1500;
                                            break;
                                        case 4102:
                                            this.zalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.Frame.FrameSize = 4074;
                                            break;
                                        case 7422:
                                            this.zalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.Frame.FrameSize = 7154;
                                            break;
                                        case 9694:
                                            this.zalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.Frame.FrameSize = 9000;
                                            break;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    System.Diagnostics.Trace.WriteLine(ex.StackTrace);
                                }
                            }
                        }
                        else if (vals.Equals("ethFrameSize_2"))
                        {
                            // The second port uses the same mapping, writing to ExtInfo instead of
                            // LanInfo.
                            if (dict[vals].Equals("disabled"))
                            {
                                this.zalnetecInfo.NetworkInfo.TcpipInfo.ExtInfo.Frame.FrameSize = 1500;
                            }
                            else
                            {
                                try
                                {
                                    uint val = Convert.ToUInt32(dict[vals]);
                                    switch (val)
                                    {
                                        case 1518:
                                            this.zalnetecInfo.NetworkInfo.TcpipInfo.ExtInfo.Frame.FrameSize = 1500;
                                            break;
                                        case 4102:
                                            this.zalnetecInfo.NetworkInfo.TcpipInfo.ExtInfo.Frame.FrameSize = 4074;
                                            break;
                                        case 7422:
                                            this.zalnetecInfo.NetworkInfo.TcpipInfo.ExtInfo.Frame.FrameSize = 7154;
                                            break;
                                        case 9694:
                                            this.zalnetecInfo.NetworkInfo.TcpipInfo.ExtInfo.Frame.FrameSize = 9000;
                                            break;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    System.Diagnostics.Trace.WriteLine(ex.StackTrace);
                                }
                            }
                        }
                    }
                }
                // 10.1 [ネットワーク：ドメイン] Workgroup / NT / AD?, MyWorkgroupName / ActiveDirectory: MyDCName, MyDomainName / AdminPassword
                this.NavigateDynamicPage("getDomainSettings", "");
            }
            else if (targeturl.EndsWith("#getDomainSettings"))
            {
                // Phase 10 maps to 10*25/15 = 16 percent.
                this.ReportProgress(10);
                this.lblStatus.Text = "ワークグループ／ドメイン情報取得";
                /*
                {"adDomCont":"","wgName":"WORKGROUP","networkType":"workgroup","authShareName":"","adBios":"","autoUserReg":"off","authShare":"0","authServerName":"","authServerType":"","winsIP":"0.0.0.0","userCount":"0","windowsServer":"","adDns":""}	
                */
                string responsebuf = this.webBrowser1.DocumentText;
                CJsonData json = new CJsonData();
                if (json.ParseJson(responsebuf))
                {
                    if (!json.Success)
                    {
                        // リトライ失敗＝ログインが通らない
                        resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        this.Success = false;
                        return;
                    }
                    // The domain values are gathered into locals first, because where adBios and
                    // adDomCont belong depends on networkType and the keys may come in any order.
                    Dictionary<string, string> dict = json.DataList[0];
                    //ネットワークタイプ
                    string networkType = "";
                    //任意アクセス対象ドメインコントローラ
                    string adDomCont = "";
                    string adBios = "";
                    foreach (string vals in dict.Keys)
                    {
                        if (vals.Equals("adDomCont"))
                        {
                            adDomCont = dict[vals];
                        }
                        else if (vals.Equals("wgName"))
                        {
                            zalnetecInfo.NetworkInfo.MsNetwork.Workgroup.WorkgroupName = dict[vals];
                        }
                        else if (vals.Equals("networkType"))
                        {
                            if (dict[vals].Equals("workgroup"))
                            {
                                // workgroup, domain and ad map to WG, NT and AD; any other value
                                // leaves networkType empty and Method is stored as an empty
                                // string.
                                networkType = "WG";
                            }
                            else if (dict[vals].Equals("domain"))
                            {
                                networkType = "NT";
                            }
                            else if (dict[vals].Equals("ad"))
                            {
                                networkType = "AD";
                            }
                        }
                        else if (vals.Equals("authShareName"))
                        {

                        }
                        else if (vals.Equals("adBios"))
                        {
                            adBios = dict[vals];
                        }
                        else if (vals.Equals("autoUserReg"))
                        {
                        }
                        else if (vals.Equals("authShare"))
                        {
                        }
                        else if (vals.Equals("authServerName"))
                        {
                        }
                        else if (vals.Equals("authServerType"))
                        {
                        }
                        else if (vals.Equals("winsIP"))
                        {
                            zalnetecInfo.NetworkInfo.MsNetwork.WinsSrv = dict[vals];
                        }
                        else if (vals.Equals("userCount"))
                        {

                        }
                        else if (vals.Equals("windowsServer"))
                        {
                        }
                        else if (vals.Equals("adDns"))
                        {
                            zalnetecInfo.NetworkInfo.MsNetwork.ActiveDirectory.FullDns = dict[vals];
                        }
                    }
                    // Set after the loop so the type is known before the NetBIOS name and
                    // controller are placed.
                    zalnetecInfo.NetworkInfo.MsNetwork.Method = networkType;
                    if (networkType.Equals("NT"))
                    {
                        // For an NT domain adBios becomes the domain name; a workgroup keeps
                        // neither value.
                        zalnetecInfo.NetworkInfo.MsNetwork.NTDomain.DomainName = adBios;
                        zalnetecInfo.NetworkInfo.MsNetwork.NTDomain.DomainController = adDomCont;
                    }
                    else if (networkType.Equals("AD"))
                    {
                        // For Active Directory adBios becomes the NetBIOS name, while adDns was
                        // already stored as the full DNS name inside the loop.
                        zalnetecInfo.NetworkInfo.MsNetwork.ActiveDirectory.NetbiosName = adBios;
                        zalnetecInfo.NetworkInfo.MsNetwork.ActiveDirectory.DomainController = adDomCont;
                    }
                }

                this.NavigateDynamicPage("getTimemachineSettings", "");
            }
            else if (targeturl.EndsWith("#getTimemachineSettings"))
            {
                // Phase 11 maps to 11*25/15 = 18 percent.
                this.ReportProgress(11);
                this.lblStatus.Text = "TimeMachine情報取得";
                /*
                {"time_machine_status":"off","time_machine_size":"0","time_machine_dir":""}
                */
                string responsebuf = this.webBrowser1.DocumentText;
                CJsonData json = new CJsonData();
                if (json.ParseJson(responsebuf))
                {
                    if (!json.Success)
                    {
                        // リトライ失敗＝ログインが通らない
                        resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        this.Success = false;
                        return;
                    }
                    Dictionary<string, string> dict = json.DataList[0];
                    foreach (string vals in dict.Keys)
                    {
                        if (vals.Equals("time_machine_status"))
                        {
                            // Only the exact text "on" enables Time Machine; the sample "off"
                            // disables it.
                            zalnetecInfo.NetworkInfo.AppleNetwork.TimeMachine.Enabled = dict[vals].Equals("on");
                        }
                        else if (vals.Equals("time_machine_dir"))
                        {
                            zalnetecInfo.NetworkInfo.AppleNetwork.TimeMachine.ShareName = dict[vals];
                        }
                    }
                }

                this.NavigateDynamicPage("getEmailSettings", "");
            }
            else if (targeturl.EndsWith("#getEmailSettings"))
            {
                // Phase 12 maps to 12*25/15 = 20 percent.
                this.ReportProgress(12);
                this.lblStatus.Text = "メール通知情報取得";
                string responsebuf = this.webBrowser1.DocumentText;
                CJsonData json = new CJsonData();
                if (json.ParseJson(responsebuf))
                {
                    if (!json.Success)
                    {
                        // リトライ失敗＝ログインが通らない
                        resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        this.Success = false;
                        return;
                    }
                    Dictionary<string, string> dict = json.DataList[0];
                    foreach (string vals in dict.Keys)
                    {
                        if (vals.Equals("hddStatSendTime"))
                        {
                        }
                        else if (vals.Equals("subject"))
                        {
                        }
                        else if (vals.Equals("sendMsg"))
                        {
                        }
                        else if (vals.Equals("hddStatRpt"))
                        {
                        }
                        else if (vals.Equals("fanTrouble"))
                        {
                        }
                        else if (vals.Equals("backupComp"))
                        {
                            // These notice and mail values are gathered here, but timer3_Tick sets
                            // EventNotice and MailInfo to null before the result is handed over.
                            zalnetecInfo.SystemInfo.EventNotice.Backup.Enabled = dict[vals].Equals("on");
                        }
                        else if (vals.Equals("user"))
                        {
                            zalnetecInfo.SystemInfo.MailInfo.MailAuth.SendUser.UserName = dict[vals];
                        }
                        else if (vals.Equals("passwd"))
                        {
                        }
                        else if (vals.Equals("ssl_tls"))
                        {
                        }
                        else if (vals.Equals("pop3Port"))
                        {
                        }
                        else if (vals.Equals("smtpPort"))
                        {
                            try
                            {
                                // A port that is not a number throws, is traced, and leaves the
                                // previous port in place.
                                zalnetecInfo.SystemInfo.MailInfo.SMTPServer.Port = Convert.ToUInt32(dict[vals]);
                            }
                            catch (Exception ex)
                            {
                                System.Diagnostics.Trace.WriteLine(ex.StackTrace);
                            }
                        }
                        else if (vals.Equals("pop3Addr"))
                        {
                            zalnetecInfo.SystemInfo.MailInfo.MailAuth.POPServer = dict[vals];
                        }
                        else if (vals.Equals("smtpAddr"))
                        {
                            zalnetecInfo.SystemInfo.MailInfo.SMTPServer.SMTPServer = dict[vals];
                        }
                        else if (vals.Equals("authType"))
                        {
                            // PBS maps to POP, LOGIN to LOGIN and CRAM-MD5 to CRAMMD5; any other
                            // value, including an empty one, maps to NO.
                            if (dict[vals].Equals("PBS"))
                            {
                                zalnetecInfo.SystemInfo.MailInfo.MailAuth.Type = "POP";
                            }
                            else if (dict[vals].Equals("LOGIN"))
                            {
                                zalnetecInfo.SystemInfo.MailInfo.MailAuth.Type = "LOGIN";
                            }
                            else if (dict[vals].Equals("CRAM-MD5"))
                            {
                                zalnetecInfo.SystemInfo.MailInfo.MailAuth.Type = "CRAMMD5";
                            }
                            else
                            {
                                zalnetecInfo.SystemInfo.MailInfo.MailAuth.Type = "NO";
                            }
                        }
                        else if (vals.Equals("diskError"))
                        {
                            zalnetecInfo.SystemInfo.EventNotice.DiskError.Enabled = dict[vals].Equals("on");
                        }
                        else if (vals.Equals("notification"))
                        {
                            zalnetecInfo.SystemInfo.MailInfo.Enabled = dict[vals].Equals("on");
                        }
                    }
                }
                this.NavigateDynamicPage("getEmailList", "");
            }
            else if (targeturl.EndsWith("#getEmailList"))
            {
                // Phase 13 maps to 13*25/15 = 21 percent.
                this.ReportProgress(13);
                this.lblStatus.Text = "メール通知情報取得";
                /*
                [{"email":"","id":"1"},{"email":"","id":"2"},{"email":"","id":"3"},{"email":"","id":"4"},{"email":"","id":"5"}]
                */
                string responsebuf = this.webBrowser1.DocumentText;
                CJsonData json = new CJsonData();
                if (json.ParseJson(responsebuf))
                {
                    if (!json.Success)
                    {
                        // リトライ失敗＝ログインが通らない
                        resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        this.Success = false;
                        return;
                    }
                    // Each object with an "email" key adds one recipient, even when the address is
                    // empty; the sample's five empty slots add five entries with empty ToAddress,
                    // and the list is appended to, not cleared.
                    for (int idx = 0; idx < json.DataList.Count; idx++)
                    {
                        Dictionary<string, string> dict = json.DataList[idx];
                        foreach (string vals in dict.Keys)
                        {
                            if (vals.Equals("email"))
                            {
                                Xml.CXmlMailto mail = new Xml.CXmlMailto();
                                mail.ToAddress = dict[vals];
                                this.zalnetecInfo.SystemInfo.MailInfo.MailtoList.MailtoList.Add(mail);
                            }
                        }
                    }
                }

                this.NavigateDynamicPage("getUPSSettings", "");
            }
            else if (targeturl.EndsWith("#getUPSSettings"))
            {
                // Phase 14 maps to 14*25/15 = 23 percent.
                this.ReportProgress(14);
                this.lblStatus.Text = "UPS情報取得";
                /*
                {"time":"0"}
                */
                string responsebuf = this.webBrowser1.DocumentText;
                CJsonData json = new CJsonData();
                if (json.ParseJson(responsebuf))
                {
                    if (!json.Success)
                    {
                        // リトライ失敗＝ログインが通らない
                        resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        this.Success = false;
                        return;
                    }
                    Dictionary<string, string> dict = json.DataList[0];
                    foreach (string vals in dict.Keys)
                    {
                        if (vals.Equals("time"))
                        {
                            try
                            {
                                // A value that is not a number throws, is traced, and leaves
                                // Minutes unchanged.
                                zalnetecInfo.SystemInfo.UPSInfo.UPSTime.Minutes = Convert.ToUInt32(dict[vals]);
                            }
                            catch (Exception ex)
                            {
                                System.Diagnostics.Trace.WriteLine(ex.StackTrace);
                            }
                        }
                    }
                }

                this.NavigateDynamicPage("getSleeptimerSettings", "");
            }
            else if (targeturl.EndsWith("#getSleeptimerSettings"))
            {
                // Phase 15 maps to 15*25/15 = 25 percent, the end of the first quarter.
                this.ReportProgress(15);
                this.lblStatus.Text = "タイマー情報取得";
                /*
                {"interval2":"null","sleep_h2":"20","wakeup_m2":"00","wakeup_h2":"10","sleep_m1":"30","interval1":"day","interval0":"null","wakeup_m0":"00","wakeup_h0":"6","wakeup_m1":"15","sleep_h0":"21","sleep_m0":"10","wakeup_h1":"11","interval3":"null","sleep_m2":"59","wakeup_m3":"00","wakeup_h3":"6","sleep_h1":"22","sleep_m3":"23","sleep_h3":"0"}
                */
                string responsebuf = this.webBrowser1.DocumentText;
                CJsonData json = new CJsonData();
                if (json.ParseJson(responsebuf))
                {
                    if (!json.Success)
                    {
                        // リトライ失敗＝ログインが通らない
                        resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        this.Success = false;
                        return;
                    }
                    Dictionary<string, string> dict = json.DataList[0];
                    // idx runs 1, 2 and 3, so keys ending in 0 are not read; each slot whose
                    // interval is neither day nor week, such as the text null, adds nothing.
                    for (int idx = 1; idx < 4; idx++)
                    {
                        // The dictionary indexer is used, so the interval1 to interval3 keys must
                        // exist in the reply.
                        string interval = dict["interval" + idx];
                        if (interval.Equals("day") || interval.Equals("week"))
                        {
                            // One day schedule is added for each entry of DAY_OF_WEEK, carrying
                            // the slot's wake-up and sleep times. A weekly slot skips the days
                            // whose own value (sun1, mon1, ...) is the text null.
                            for (int jdx = 0; jdx < CCrawlerBase.DAY_OF_WEEK.Length; jdx++)
                            {
                                if (interval.Equals("week"))
                                {
                                    string weekworkstr = null;
                                    // TryGetValue leaves weekworkstr null when the day key is
                                    // missing, which is not the text "null", so a missing day key
                                    // still adds that day.
                                    dict.TryGetValue(CCrawlerBase.DAY_OF_WEEK_SHORT[jdx].ToLower() + idx, out weekworkstr);
                                    if ("null".Equals(weekworkstr))
                                    {
                                        continue;
                                    }
                                }

                                try
                                {
                                    Xml.CXmlSysPowerDayschedule dayschedule = new Xml.CXmlSysPowerDayschedule();
                                    dayschedule.Day = CCrawlerBase.DAY_OF_WEEK[jdx];
                                    dayschedule.OnTime.Enabled = true;
                                    // With wakeup_h1 "11" and wakeup_m1 "15" the on time is 11:15;
                                    // a value that is not a number throws before Add, so only that
                                    // day is skipped and earlier days stay in the list.
                                    dayschedule.OnTime.Hour = Convert.ToUInt32(dict["wakeup_h" + idx]);
                                    dayschedule.OnTime.Minutes = Convert.ToUInt32(dict["wakeup_m" + idx]);
                                    dayschedule.OffTime.Enabled = true;
                                    dayschedule.OffTime.Hour = Convert.ToUInt32(dict["sleep_h" + idx]);
                                    dayschedule.OffTime.Minutes = Convert.ToUInt32(dict["sleep_m" + idx]);
                                    zalnetecInfo.SystemInfo.PowerSetting.PowerSchedule.DaySchedule.Add(dayschedule);
                                }
                                catch (Exception ex)
                                {
                                    System.Diagnostics.Trace.WriteLine(ex.StackTrace);
                                }
                            }
                        }
                    }
                    // Auto resume is switched on when at least one day schedule was added by any
                    // slot.
                    if (zalnetecInfo.SystemInfo.PowerSetting.PowerSchedule.DaySchedule.Count > 0)
                    {
                        zalnetecInfo.SystemInfo.PowerSetting.AutoResume.Enabled = true;
                    }
                }

                // The share phase follows; it is the first step that fills stackbuf.
                this.NavigateDynamicPage("getShareAllList", "");
            }
            else if (targeturl.EndsWith("#getShareAllList"))
            {
                //共有一覧情報
                this.lblStatus.Text = "共有情報取得";
                /*
				[{"shareName":"BI5000","shareDesc":""},{"shareName":"Users","shareDesc":"各ユーザーのフォルダ"},{"shareName":"管理者","shareDesc":"管理者専用の共有フォルダです。"},{"shareName":"グループ","shareDesc":"グループ別のフォルダです。"},{"shareName":"共有","shareDesc":"全員共有のフォルダです。"},{"shareName":"設定","shareDesc":"全体設定のフォルダです。"}]
                */
                string responsebuf = this.webBrowser1.DocumentText;
                CJsonData json = new CJsonData();
                // Cleared before parsing so names from an earlier run are never requested again,
                // even when this reply does not parse.
                this.stackbuf.Clear();
                if (json.ParseJson(responsebuf))
                {
                    if (!json.Success)
                    {
                        // リトライ失敗＝ログインが通らない
                        resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        this.Success = false;
                        return;
                    }
                    // sharemaxpage counts the names added; it is the divisor for phase 16 in
                    // ReportProgress.
                    this.sharemaxpage = 0;
                    for (int idx = 0; idx < json.DataList.Count; idx++)
                    {
                        Dictionary<string, string> dict = json.DataList[idx];
                        //演算スタック
                        this.stackbuf.Add(dict["shareName"]);
                        this.sharemaxpage++;
                    }
                }
                // A non-empty list starts the per-share loop with the first name; an empty list
                // goes straight to groups.
                if (this.stackbuf.Count > 0)
                {
                    this.globalcounter = 0;
                    this.sharepagecount = 0;

                    // The share name is appended to the POST body right after the action name; see
                    // NavigateDynamicPage.
                    this.NavigateDynamicPage("getShareSettings", this.stackbuf[0]);
                }
                else
                {
                    this.NavigateDynamicPage("getGroupAllList", "");
                }
            }
            else if (targeturl.EndsWith("#getShareSettings"))
            {
                // Phase 16 advances sharepagecount, so progress moves once per share detail page,
                // from 25 towards 50 percent.
                this.ReportProgress(16);
                this.lblStatus.Text = "共有情報取得";
                /*
                {"shareName":"アプリケーション","shareDesc":"","attributes":"rw","backup":"1","win":"1","ftp":"1","axsRestrict":"on","recycle":"1"}
                */
                string responsebuf = this.webBrowser1.DocumentText;
                CJsonData json = new CJsonData();

                string sharenames = stackbuf[0];
                bool needAccessConf = false;
                if (json.ParseJson(responsebuf))
                {
                    if (!json.Success)
                    {
                        // リトライ失敗＝ログインが通らない
                        resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        this.Success = false;
                        return;
                    }
                    Dictionary<string, string> dict = json.DataList[0];
                    Xml.CXmlShareFolder folder = new Xml.CXmlShareFolder();
                    //フォルダ名
                    folder.FolderName = dict["shareName"];
                    //フォルダ説明
                    folder.FolderDescription = dict["shareDesc"];
                    //共有ターゲット
                    folder.ShareTarget = Properties.Resources.ShareTargetBase + folder.FolderName;
                    //読み取り専用
                    folder.Permission.ReadOnly.Enabled = !dict["attributes"].Equals("rw");
                    //バックアップアクセス許可
                    folder.Permission.AllowBackup.Enabled = dict["backup"].Equals("1");
                    //ファイル共有サービス
                    folder.ShareService.MsShare.Enabled = dict["win"].Equals("1");
                    //ごみ箱
                    folder.ShareService.MsShare.Trash.Enabled = dict["recycle"].Equals("1");
                    //隠し設定
                    folder.ShareService.MsShare.Hidden.Enabled = dict["hiddenFile"].Equals("1");
                    //MacFile共有
                    folder.ShareService.AppleShare.Enabled = dict["apple"].Equals("1");
                    //ftp共有
                    folder.ShareService.FTPShare.Enabled = dict["ftp"].Equals("1");
                    //アクセス詳細設定
                    if (dict["axsRestrict"].Equals("on"))
                    {
                        // A restricted share needs its group and user permissions, so the name
                        // stays at the head of stackbuf until the users reply has been read.
                        needAccessConf = true;
                        folder.Permission.DetailPermission.Enabled = true;
                    }
                    // The folder is added before its permissions are fetched; the access replies
                    // find it again by name in FolderList.
                    this.zalnetecInfo.ShareInfo.FolderList.Add(folder);
                }

                if (needAccessConf)
                {
                    // With a share named Docs, the body is
                    // "bufaction=getShareAxsConfigDocs&type=local_groups" and the URL ends in
                    // "#getShareAxsConfig_groups", which selects the group branch below.
                    this.NavigateDynamicPage("getShareAxsConfig", stackbuf[0] + "&type=local_groups", "groups");
                }
                else
                {
                    // The head name is removed here, after its reply, whether or not the reply
                    // parsed.
                    this.stackbuf.Remove(this.stackbuf[0]);
                    if (this.stackbuf.Count > 0)
                    {
                        // Only shares without access restrictions advance globalcounter; the
                        // access-config path moves to the next share without counting.
                        this.globalcounter++;
                        if (this.globalcounter % RELOGSTEP == 0)
                        {
                            // __RELOGIN__ is queued before the next request, so timer1 logs in
                            // again first and sends the request once root.html has cleared
                            // m_relogin.
                            this.navigatequeue.Add(new CNavigateData("__RELOGIN__"));
                        }
                        this.NavigateDynamicPage("getShareSettings", this.stackbuf[0]);
                    }
                    else
                    {
                        this.NavigateDynamicPage("getGroupAllList", "");
                    }
                }
            }
            else if (targeturl.EndsWith("#getShareAxsConfig"))
            {
                //共有アクセス情報
                this.lblStatus.Text = "共有情報取得";
                /*
				{"items":[{"permissions":"rw","memberOf":"local_users","name":"tester1"}]}
                */
                string responsebuf = this.webBrowser1.DocumentText;
                CJsonData json = new CJsonData();
                string sharename = this.stackbuf[0];
                int idx;
                int indexing = -1;
                for (idx = 0; idx < zalnetecInfo.ShareInfo.FolderList.Count; idx++)
                {
                    if (zalnetecInfo.ShareInfo.FolderList[idx].FolderName.Equals(sharename))
                    {
                        indexing = idx;
                        break;
                    }
                }
                if (indexing >= 0)
                {
                    //詳細権利設定
                    //受信側を空にしておく
                    zalnetecInfo.ShareInfo.FolderList[indexing].Permission.DetailPermission.Enabled = true;
                    zalnetecInfo.ShareInfo.FolderList[indexing].Permission.DetailPermission.ReadonlyMember.UserList.UserList.Clear();
                    zalnetecInfo.ShareInfo.FolderList[indexing].Permission.DetailPermission.ReadonlyMember.GroupList.GroupList.Clear();
                    zalnetecInfo.ShareInfo.FolderList[indexing].Permission.DetailPermission.ReadwriteMember.UserList.UserList.Clear();
                    zalnetecInfo.ShareInfo.FolderList[indexing].Permission.DetailPermission.ReadwriteMember.GroupList.GroupList.Clear();
                    if (json.ParseJson(responsebuf))
                    {
                        if (!json.Success)
                        {
                            // リトライ失敗＝ログインが通らない
                            resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                            this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                            this.Success = false;
                            return;
                        }
                        for (idx = 0; idx < json.DataList.Count; idx++)
                        {
                            Dictionary<string, string> dict = json.DataList[idx];
                            if (dict.ContainsKey("permissions"))
                            {
                                if (dict["permissions"].Equals("ro"))
                                {
                                    //ローカルユーザー
                                    if (dict["memberOf"].Equals("local_users"))
                                    {
                                        zalnetecInfo.ShareInfo.FolderList[indexing].Permission.DetailPermission.ReadonlyMember.UserList.UserList.Add(new Xml.CXmlNameElement(dict["name"]));
                                    }
                                    //ローカルグループ
                                    else
                                    {
                                        zalnetecInfo.ShareInfo.FolderList[indexing].Permission.DetailPermission.ReadonlyMember.GroupList.GroupList.Add(new Xml.CXmlNameElement(dict["name"]));
                                    }
                                }
                                else
                                {
                                    if (dict["memberOf"].Equals("local_users"))
                                    {
                                        zalnetecInfo.ShareInfo.FolderList[indexing].Permission.DetailPermission.ReadwriteMember.UserList.UserList.Add(new Xml.CXmlNameElement(dict["name"]));
                                    }
                                    else
                                    {
                                        zalnetecInfo.ShareInfo.FolderList[indexing].Permission.DetailPermission.ReadwriteMember.GroupList.GroupList.Add(new Xml.CXmlNameElement(dict["name"]));
                                    }
                                }
                            }
                        }
                    }
                }

                this.stackbuf.Remove(sharename);
                if (this.stackbuf.Count > 0)
                {
                    this.NavigateDynamicPage("getShareSettings", this.stackbuf[0]);
                }
                else
                {
                    this.NavigateDynamicPage("getGroupAllList", "");
                }
            }
            else if (targeturl.EndsWith("#getShareAxsConfig_groups"))
            {
                //共有アクセス情報
                this.lblStatus.Text = "共有情報取得";
                /*
				{"items":[{"permissions":"ro","memberOf":"local_groups","name":"AdminGroup"}]}
                */
                string responsebuf = this.webBrowser1.DocumentText;
                CJsonData json = new CJsonData();
                // The share being processed is still the head of stackbuf, as left by the
                // getShareSettings branch.
                string sharename = this.stackbuf[0];
                int idx;
                int indexing = -1;
                // The folder is located by name in the list filled by getShareSettings; the first
                // folder with that name is used.
                for (idx = 0; idx < zalnetecInfo.ShareInfo.FolderList.Count; idx++)
                {
                    if (zalnetecInfo.ShareInfo.FolderList[idx].FolderName.Equals(sharename))
                    {
                        indexing = idx;
                        break;
                    }
                }
                if (json.ParseJson(responsebuf))
                {
                    if (!json.Success)
                    {
                        // リトライ失敗＝ログインが通らない
                        resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        this.Success = false;
                        return;
                    }
                    for (idx = 0; idx < json.DataList.Count; idx++)
                    {
                        Dictionary<string, string> dict = json.DataList[idx];
                        if (dict.ContainsKey("permissions"))
                        {
                            if (dict["permissions"].Equals("ro"))
                            {
                                // Each entry goes to the group lists: "ro" makes it read-only, and
                                // any other permission value makes it read-write.
                                zalnetecInfo.ShareInfo.FolderList[indexing].Permission.DetailPermission.ReadonlyMember.GroupList.GroupList.Add(new Xml.CXmlNameElement(dict["name"]));
                            }
                            else
                            {
                                zalnetecInfo.ShareInfo.FolderList[indexing].Permission.DetailPermission.ReadwriteMember.GroupList.GroupList.Add(new Xml.CXmlNameElement(dict["name"]));
                            }
                        }
                    }
                }
                // The same share name is kept and its user permissions are requested next, using
                // the "users" URL label.
                this.NavigateDynamicPage("getShareAxsConfig", stackbuf[0] + "&type=local_users", "users");
            }
            else if (targeturl.EndsWith("#getShareAxsConfig_users"))
            {
                //共有アクセス情報
                this.lblStatus.Text = "共有情報取得";
                /*
				{"items":[{"permissions":"ro","memberOf":"local_users","name":"tester1"}]}
                */
                string responsebuf = this.webBrowser1.DocumentText;
                CJsonData json = new CJsonData();
                // The head of stackbuf still names the share whose group permissions were just
                // read.
                string sharename = this.stackbuf[0];
                int idx;
                int indexing = -1;
                for (idx = 0; idx < zalnetecInfo.ShareInfo.FolderList.Count; idx++)
                {
                    if (zalnetecInfo.ShareInfo.FolderList[idx].FolderName.Equals(sharename))
                    {
                        indexing = idx;
                        break;
                    }
                }
                if (json.ParseJson(responsebuf))
                {
                    if (!json.Success)
                    {
                        // リトライ失敗＝ログインが通らない
                        resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        this.Success = false;
                        return;
                    }
                    for (idx = 0; idx < json.DataList.Count; idx++)
                    {
                        Dictionary<string, string> dict = json.DataList[idx];
                        if (dict.ContainsKey("permissions"))
                        {
                            if (dict["permissions"].Equals("ro"))
                            {
                                // Users are sorted like groups: "ro" into the read-only list, and
                                // any other value into the read-write list.
                                zalnetecInfo.ShareInfo.FolderList[indexing].Permission.DetailPermission.ReadonlyMember.UserList.UserList.Add(new Xml.CXmlNameElement(dict["name"]));
                            }
                            else
                            {
                                zalnetecInfo.ShareInfo.FolderList[indexing].Permission.DetailPermission.ReadwriteMember.UserList.UserList.Add(new Xml.CXmlNameElement(dict["name"]));
                            }
                        }
                    }
                }
                // The share is finished only after its users reply, so it is removed from stackbuf
                // here.
                this.stackbuf.Remove(sharename);
                if (this.stackbuf.Count > 0)
                {
                    // The remaining shares continue the share loop; once the list is empty the
                    // group phase starts.
                    this.NavigateDynamicPage("getShareSettings", this.stackbuf[0]);
                }
                else
                {
                    this.NavigateDynamicPage("getGroupAllList", "");
                }
            }
            else if (targeturl.EndsWith("#getGroupAllList"))
            {
                //グループ一覧情報
                this.lblStatus.Text = "グループ情報取得";
                /*
				[{"desc":"","id":0,"groupName":"AdminGroup"},{"desc":"","id":1001,"groupName":"UserGroup"},{"id":"","tmpLength":"1","tmpName":"New"}]
                */
                string responsebuf = this.webBrowser1.DocumentText;
                CJsonData json = new CJsonData();
                // Cleared before parsing so leftover share names are not requested as groups.
                this.stackbuf.Clear();
                if (json.ParseJson(responsebuf))
                {
                    if (!json.Success)
                    {
                        // リトライ失敗＝ログインが通らない
                        resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        this.Success = false;
                        return;
                    }
                    // groupmaxpage counts only the entries that carry a groupName; it is the
                    // divisor for phase 17.
                    this.groupmaxpage = 0;
                    for (int idx = 0; idx < json.DataList.Count; idx++)
                    {
                        Dictionary<string, string> dict = json.DataList[idx];
                        // The template entry for a new group has no groupName.
                        if (!dict.ContainsKey("groupName"))
                        {
                            continue;
                        }
                        //演算スタック
                        this.stackbuf.Add(dict["groupName"]);
                        this.groupmaxpage++;
                    }
                }
                if (this.stackbuf.Count > 0)
                {
                    // The re-login counter restarts for the group run.
                    this.globalcounter = 0;
                    this.grouppagecount = 0;
                    // The first group name is appended to the body of the group detail request.
                    this.NavigateDynamicPage("getGroupSettings", this.stackbuf[0]);
                }
                else
                {
                    this.NavigateDynamicPage("getUserAllList", "");
                }
            }
            else if (targeturl.EndsWith("#getGroupSettings"))
            {
                // Phase 17 moves progress from 50 towards 75 percent, one step per group.
                this.ReportProgress(17);
                this.lblStatus.Text = "グループ情報取得";
                /*
				{"quota_hard":"0","quota_soft":"0","desc":"","groupName":"AdminGroup","groupId":"1000"}
                */
                System.Text.RegularExpressions.Regex rrx = new Regex("\"[^\"]*\":(\"[^\"]*\"|\\[[^\\]]*\\]|[^,]+)}?,");
                // Used to strip the surrounding double quotes from each key and value.
                char[] trimchr = new char[] { '"' };
                string responsebuf = this.webBrowser1.DocumentText;
                CJsonData json = new CJsonData();
                if (json.ParseJson(responsebuf))
                {
                    if (!json.Success)
                    {
                        // リトライ失敗＝ログインが通らない
                        resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        this.Success = false;
                        return;
                    }
                    Dictionary<string, string> dict = json.DataList[0];
                    Xml.CXmlGroup group = new Xml.CXmlGroup();
                    // groupName, groupId and quota_hard are each optional, so a missing key leaves
                    // that property at its default.
                    if (dict.ContainsKey("groupName"))
                    {
                        group.GroupName = dict["groupName"];
                    }
                    if (dict.ContainsKey("groupId"))
                    {
                        // Surrounding whitespace is removed from the group id, because users later
                        // copy it as their GroupId.
                        group.GroupId = dict["groupId"].Trim();
                    }
                    if (dict.ContainsKey("quota_hard"))
                    {
                        group.Quota.Limit = dict["quota_hard"];
                    }
                    // The members value is read as raw text; the text "null" means the group has
                    // no members.
                    string members = dict["members"];
                    if (!members.Equals("null"))
                    {
                        // Two characters are cut from each end of the members text, then a comma
                        // is added so the last pair is followed by a comma.
                        members = members.Substring(2, members.Length - 4) + ",";
                        string[] separatorMembers = { "},{" };
                        // The text is split into one piece per member object at each "},{"
                        // boundary.
                        string[] vals = members.Split(separatorMembers, StringSplitOptions.RemoveEmptyEntries);
                        for (int idx = 0; idx < vals.Length; idx++)
                        {
                            MatchCollection mc = rrx.Matches(vals[idx]);
                            foreach (Match mt in mc)
                            {
                                //groupName:AdminGroup
                                //userName:member2
                                //userName:member3
                                string str = mt.Value.Substring(0, mt.Value.Length - 1);
                                // Key and value are split at the first colon, so any colon inside
                                // the value stays in the value.
                                int colon = str.IndexOf(':');
                                if (colon >= 0)
                                {
                                    string key = str.Substring(0, colon);
                                    string val = str.Substring(colon + 1);
                                    key = key.Trim(trimchr);
                                    val = val.Trim(trimchr);
                                    // Only userName pairs are kept, each added as a member of the
                                    // group.
                                    if (key.Equals("userName"))
                                    {
                                        group.UserList.UserList.Add(new Xml.CXmlNameElement(val));
                                    }
                                }
                            }
                        }
                    }
                    // The group is added even when it has no members.
                    this.zalnetecInfo.GroupList.GroupList.Add(group);
                }
                // The requested group, the head of stackbuf, is removed even when its reply could
                // not be read, so it is not requested again.
                this.stackbuf.Remove(this.stackbuf[0]);

                // While names remain, the counter advances and the next group is requested, with a
                // re-login queued every RELOGSTEP groups.
                if (this.stackbuf.Count > 0)
                {
                    globalcounter++;
                    if (this.globalcounter % RELOGSTEP == 0)
                    {
                        this.navigatequeue.Add(new CNavigateData("__RELOGIN__"));
                    }
                    this.NavigateDynamicPage("getGroupSettings", this.stackbuf[0]);
                }
                else
                {
                    // The user phase follows the group phase, so user records can look up group
                    // ids by name.
                    this.NavigateDynamicPage("getUserAllList", "");
                }
            }
            else if (targeturl.EndsWith("#getUserAllList"))
            {
                //ユーザー一覧情報
                this.lblStatus.Text = "ユーザー情報取得";

                string responsebuf = this.webBrowser1.DocumentText;
                CJsonData json = new CJsonData();
                // Cleared before parsing so leftover group names are not requested as users.
                this.stackbuf.Clear();
                if (json.ParseJson(responsebuf))
                {
                    if (!json.Success)
                    {
                        // リトライ失敗＝ログインが通らない
                        resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        this.Success = false;
                        return;
                    }
                    // usermaxpage counts the user names and is the divisor for phase 18.
                    this.usermaxpage = 0;
                    for (int idx = 0; idx < json.DataList.Count; idx++)
                    {
                        Dictionary<string, string> dict = json.DataList[idx];
                        //演算スタック
                        this.stackbuf.Add(dict["userName"]);
                        this.usermaxpage++;
                    }
                }
                if (this.stackbuf.Count > 0)
                {
                    this.globalcounter = 0;
                    this.userpagecount = 0;
                    this.NavigateDynamicPage("getUserSettings", this.stackbuf[0]);
                }
                else
                {
                    // No users to fetch means the crawl is complete, so it ends as a success
                    // through the close sentinel.
                    this.Success = true;
                    this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                }
            }
            else if (targeturl.EndsWith("#getUserSettings"))
            {
                // Phase 18 moves progress from 75 towards 100 percent, one step per user.
                this.ReportProgress(18);
                this.lblStatus.Text = "ユーザー情報取得";
                /*
				{"standAlone":"1","nfs_permit":"1","userName":"test2","afp_permit":"1","userId":"1002","quota_hard":"1000000","ftpLogin":"0","userDesc":"テストユーザー2","primGroup":"UserGroup","quota_soft":"0"}
                */
                string responsebuf = this.webBrowser1.DocumentText;
                CJsonData json = new CJsonData();
                if (json.ParseJson(responsebuf))
                {
                    if (!json.Success)
                    {
                        // リトライ失敗＝ログインが通らない
                        resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        this.Success = false;
                        return;
                    }
                    Dictionary<string, string> dict = json.DataList[0];
                    Xml.CXmlUser user = new Xml.CXmlUser();
                    user.UserName = dict["userName"];
                    user.UserDesc = dict["userDesc"];
                    try
                    {
                        // A missing userId throws inside the try and is only traced, leaving
                        // UserId unset.
                        user.UserId = dict["userId"].Trim();
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(ex.StackTrace);
                    }
                    // The primary group name is resolved to the id of a group read in the group
                    // phase; when no group matches, GroupId stays unset.
                    foreach (Xml.CXmlGroup group in this.zalnetecInfo.GroupList.GroupList)
                    {
                        if (group.GroupName.Equals(dict["primGroup"]))
                        {
                            user.GroupId = group.GroupId;
                            break;
                        }
                    }
                    user.Quota.Limit = dict["quota_hard"];
                    // The password is always stored as null; this reply supplies none.
                    user.Password = null;
                    this.zalnetecInfo.UserList.UserList.Add(user);
                }
                // The head name is removed after its reply, even when the reply could not be
                // parsed.
                this.stackbuf.Remove(this.stackbuf[0]);

                if (this.stackbuf.Count > 0)
                {
                    globalcounter++;
                    if (this.globalcounter % RELOGSTEP == 0)
                    {
                        this.navigatequeue.Add(new CNavigateData("__RELOGIN__"));
                    }
                    this.NavigateDynamicPage("getUserSettings", this.stackbuf[0]);
                }
                else
                {
                    // The last user ends the crawl as a success; timer3_Tick may still turn the
                    // result into an error if the product name or firmware version is missing.
                    this.Success = true;
                    this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                }
            }
        }

        /// <summary>
        /// Navigate執行
        /// </summary>
        /// <param name="pgcode"></param>
        private void NavigateDynamicPage(string pgcode , string extra)
        {
            // An empty page type gives a URL ending in "#" + pgcode.
            NavigateDynamicPage(pgcode, extra, "");
        }

        /// <summary>
        /// Navigate執行
        /// </summary>
        /// <param name="pgcode"></param>
        private void NavigateDynamicPage(string pgcode, string extra ,string pgtype)
        {
            // extra is appended with no separator; for pgcode getShareSettings and extra Docs the
            // body is "bufaction=getShareSettingsDocs".
            string strbuf = "bufaction=" + pgcode + extra;
            // The body is sent as the UTF-8 bytes of that text, with no further escaping.
            byte[] postdata = System.Text.Encoding.UTF8.GetBytes(strbuf);
            CNavigateData nav = new CNavigateData();
            if (pgtype.Length > 0)
            {
                // The part after '#' is not sent in the HTTP request, so every request goes to
                // dynamic.pl and differs only by its POST body; the fragment only labels the
                // loaded URL that CrawlData matches with EndsWith.
                nav.Url = this.BaseUri.AbsoluteUri + "dynamic.pl#" + pgcode + "_" + pgtype;
            }
            else
            {
                nav.Url = this.BaseUri.AbsoluteUri + "dynamic.pl#" + pgcode;
            }
            nav.Target = "_self";
            nav.PostData = postdata;
            nav.AddHeader = "";
            // The request is only queued; timer1_Tick starts it on a later tick, at most one every
            // 500 ms.
            this.navigatequeue.Add(nav);
        }



        /// <summary>
        /// Form表示時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormCrawlerTSX_Shown(object sender, EventArgs e)
        {
            //3. 分析対象サイトを掘る
            if (this.BaseUri == null)
            {
                // Without a base address nothing is queued and timer1 stays off, so no callback is
                // ever made.
                return;
            }
            // The index page is queued without POST data, so timer1 loads it with a plain GET.
            this.navigatequeue.Add(new CNavigateData(this.BaseUri.AbsoluteUri + "static/index.html"));
            // From here on timer1 polls the queue every 500 ms.
            this.timer1.Enabled = true; //ポーリング
        }

        /// <summary>
        /// ページ遷移終了イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void webBrowser1_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            // Every completed navigation goes through CrawlData, which chooses its branch by the
            // end of the URL.
            this.CrawlData(e.Url.AbsoluteUri);
        }

        /// <summary>
        /// NAVIGATORエントリー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // While a re-login runs, queued requests wait; the flag is cleared when root.html
            // loads.
            if (this.m_relogin)
            {
                return;
            }

            //// 10.17 URllをNAVIGATEする
            if (this.navigatequeue.Count < 1)
            {
                //タイムアウト
                timoutcount++;
                // The queue is empty while a page loads and before CrawlData queues the next one;
                // after 121 empty ticks in a row (about 60 seconds at 500 ms) the crawl closes
                // with ERR_INVALIDPAGE.
                if (timoutcount > MAXTIMEOUTCOUNT)
                {
                    this.resultcode = CRestoreLib.ERR_INVALIDPAGE; //タイムアウト
                    this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                }
                return;
            }
            // Any tick that finds work resets the timeout count.
            this.timoutcount = 0;

            CNavigateData nav = this.navigatequeue[0];
            if (nav.Url.Equals("__CLOSE__"))
            {
                // Clearing drops anything queued after the sentinel, so no further page is
                // requested.
                this.navigatequeue.Clear();
                this.timer1.Enabled = false;
                // timer3 does the final clean-up and callbacks once the browser is idle.
                this.timer3.Enabled = true;
                return;
            }

            if (nav.Url.Equals("__RELOGIN__"))
            {
                if (this.BaseUri == null)
                {
                    return;
                }
                // The index page is loaded directly, and the login then proceeds through CrawlData
                // and timer2 as on the first visit; m_relogin keeps this tick and later ticks from
                // starting queued requests.
                this.m_relogin = true; //再ログイン中
                this.webBrowser1.Navigate(this.BaseUri.AbsoluteUri + "static/index.html");
                this.navigatequeue.Remove(nav);
                return;
            }

            /* 10.17.1 URLをGETする */
            try
            {
                // Entries built by NavigateDynamicPage carry POST data and go through the
                // four-argument Navigate; plain URL entries are loaded with GET.
                if (nav.PostData != null)
                {
                    this.webBrowser1.Navigate(nav.Url, nav.Target, nav.PostData, nav.AddHeader);
                    this.navigatequeue.RemoveAt(0);
                }
                else
                {
                    this.webBrowser1.Navigate(nav.Url);
                }
                this.navigatequeue.Remove(nav);
            }
            catch (Exception)
            {
                // If starting a navigation throws, the crawl ends at once through timer3 with
                // Success false and result 3.
                this.navigatequeue.Clear();
                this.timer1.Enabled = false;
                this.timer3.Enabled = true;
                this.resultcode = CRestoreLib.ERR_NETWORK;
                this.success = false;
            }
        }

        /// <summary>
        /// ログインダイアログ制御用タイマー
        /// 1-1-1 static/index.html ログイン判定・パスワード入力・ログイン
        /// → static/root.html
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer2_Tick(object sender, EventArgs e)
        {
            //ログイン状態を無視する場合
            if (!this.webBrowser1.Url.AbsoluteUri.EndsWith("static/index.html"))
            {
                // timer2 does nothing unless the browser is showing the index page.
                return;
            }

            // A page title containing 404, or the browser's navigation-cancelled page title, means
            // the login page could not be loaded, so the crawl gives up.
            if (this.webBrowser1.DocumentTitle.Contains("404") || this.webBrowser1.DocumentTitle.Equals("ナビゲーションは取り消されました"))
            {
                //WebBrowserの応答なし
                this.timer2.Enabled = false;
                this.resultcode = CRestoreLib.ERR_INVALIDPAGE;
                this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                this.success = false;//GIVE UP
                // timer1 is switched back on so it can reach the queued close sentinel.
                this.timer1.Enabled = true;
                this.checkcount = 0;
                return;
            }

            // The user field, the password field and the element with id ext-comp-1002 are looked
            // up again on every tick, because the login page may still be building.
            HtmlElement useractiveh = this.webBrowser1.Document.GetElementById("user");
            HtmlElement passactiveh = this.webBrowser1.Document.GetElementById("password");
            HtmlElement sub1 = null;
            HtmlElement loginactiveh = this.webBrowser1.Document.GetElementById("ext-comp-1002");
            HtmlElement wrongactiveh = null;

            {
                HtmlElementCollection subs;

                // The login button is found by its visible text, not by id; the first button whose
                // text matches is used.
                subs = this.webBrowser1.Document.GetElementsByTagName("button");
                if (subs != null)
                {
                    foreach (HtmlElement sub in subs)
                    {
                        if (sub.InnerText.Equals("ログイン"))
                        {
                            sub1 = sub;
                            break;
                        }
                    }
                }

                if (loginactiveh != null)
                {
                    // The message span is searched in the whole document that contains
                    // ext-comp-1002, and the first span with ext-mb-text in its HTML is taken.
                    subs = loginactiveh.Document.GetElementsByTagName("span");
                    if (subs != null)
                    {
                        foreach (HtmlElement sub in subs)
                        {
                            if (sub.OuterHtml.Contains("ext-mb-text"))
                            {
                                wrongactiveh = sub;
                                break;
                            }
                        }
                    }
                }
                if (wrongactiveh != null)
                {
                    // The wrong user-name-or-password message ends the crawl with ERR_LOGIN; any
                    // other message is only shown in the status label.
                    if (wrongactiveh.InnerText.Contains("ユーザー名かパスワードが間違っています。"))
                    {
                        //ログイン失敗
                        this.timer2.Enabled = false;
                        this.resultcode = CRestoreLib.ERR_LOGIN;
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        // Stopping the browser keeps the page from loading further while the close
                        // sentinel is processed.
                        this.webBrowser1.Stop();
                        this.success = false;
                        this.checkcount = 0;
                        this.timer1.Enabled = true;
                        return;
                    }
                    else
                    {
                        this.lblStatus.Text = wrongactiveh.InnerText;
                    }
                }

                //インデックスページにはまっている
                if (useractiveh != null)
                {
                    // Both fields are written on every tick, so the values are present whenever
                    // the button is clicked.
                    useractiveh.SetAttribute("value", this.adminName); //「ログイン」ユーザー認識用
                }

                if (passactiveh != null)
                {
                    passactiveh.SetAttribute("value", this.adminPassword); //「ログイン」ユーザー認識用
                }

                if (sub1 != null)
                {
                    // The button is clicked on each tick that finds it until root.html loads and
                    // CrawlData switches timer2 off.
                    sub1.InvokeMember("click"); //クリックイベント発火
                    this.checkcount = 0;
                }
                else
                {
                    // Counts ticks on which no login button was found; the post-increment makes
                    // the check fire when the count was already 121, about a minute at 500 ms.
                    if (checkcount++ > MAXTIMEOUTCOUNT)
                    {
                        this.checkcount = 0;
                        this.resultcode = CRestoreLib.ERR_INVALIDPAGE;
                        this.navigatequeue.Add(new CNavigateData("__CLOSE__"));
                        this.timer2.Enabled = false;
                        this.timer1.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// 実行終了
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer3_Tick(object sender, EventArgs e)
        {
            // timer3 keeps its designer default interval and simply retries until the browser has
            // finished its current load.
            if (this.webBrowser1.IsBusy)
            {
                return;
            }
            this.timer3.Enabled = false;
            this.webBrowser1.Stop();
            // Once disposed, the browser raises no more DocumentCompleted events, so CrawlData
            // cannot run again.
            this.webBrowser1.Dispose();
            // These sections are not handed to the caller: the volume part is set to null, and so
            // are sections gathered by the crawl itself, such as mail, power, UPS and event-notice
            // settings.
            this.ZalnetecInfo.VolumeInfo = null;
            if (this.ZalnetecInfo.NetworkInfo != null)
            {
                if (this.ZalnetecInfo.NetworkInfo.ShareService != null)
                {
                    this.ZalnetecInfo.NetworkInfo.ShareService.Backup = null;
                    this.ZalnetecInfo.NetworkInfo.ShareService.Quota = null;
                }
                if (zalnetecInfo.NetworkInfo.TcpipInfo != null)
                {
                    zalnetecInfo.NetworkInfo.TcpipInfo.ExtInfo = null;
                    // The network type is settled here from the LAN's DHCP flag: DHCP gives "LAN"
                    // and any static setting gives "CUSTOM".
                    if (this.ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.UseDHCP)
                    {
                        this.ZalnetecInfo.NetworkInfo.TcpipInfo.CommonInfo.Type = "LAN";
                    }
                    else
                    {
                        this.ZalnetecInfo.NetworkInfo.TcpipInfo.CommonInfo.Type = "CUSTOM";
                    }
                }
                this.ZalnetecInfo.NetworkInfo.FTPService = null;
            }

            if (this.ZalnetecInfo.SystemInfo != null)
            {
                if (this.ZalnetecInfo.SystemInfo.EventNotice != null)
                {
                    this.ZalnetecInfo.SystemInfo.EventNotice = null;
                }
                this.ZalnetecInfo.SystemInfo.EcoInfo = null;
                this.ZalnetecInfo.SystemInfo.SwitchInfo = null;
                this.ZalnetecInfo.SystemInfo.MailInfo = null;
                this.ZalnetecInfo.SystemInfo.PowerSetting = null;
                this.ZalnetecInfo.SystemInfo.UPSInfo = null;
                this.ZalnetecInfo.SystemInfo.Report = null;
            }

            // マスク情報を上書き
            CRestoreLib.DoMask(this.ZalnetecInfo);

            // Only a result that is still 0 is checked: a missing or empty product name or
            // firmware version turns it into ERR_INVALIDPAGE, for example when the version pattern
            // never matched.
            if (this.resultcode == 0)
            {
                if (this.ZalnetecInfo.DeviceInfo.ProductName == null)
                {
                    this.resultcode = CRestoreLib.ERR_INVALIDPAGE;
                }
                else
                {
                    if (this.ZalnetecInfo.DeviceInfo.ProductName.Length < 1)
                    {
                        this.resultcode = CRestoreLib.ERR_INVALIDPAGE;
                    }
                }
                if (this.ZalnetecInfo.DeviceInfo.FirmwareVersion == null)
                {
                    this.resultcode = CRestoreLib.ERR_INVALIDPAGE;
                }
                else
                {
                    if (this.ZalnetecInfo.DeviceInfo.FirmwareVersion.Length < 1)
                    {
                        this.resultcode = CRestoreLib.ERR_INVALIDPAGE;
                    }
                }
            }


            // 100 percent is always reported at the end, whatever the result code.
            if (HandleProgress != null)
            {
                HandleProgress(100, this.cbprogfuncptr, this.lpData);
            }

            if (HandleFinish != null)
            {
                // The caller gets the final result code, the cleared and masked tree, and its own
                // pointers passed back unchanged.
                HandleFinish(this.resultcode, this.ZalnetecInfo, this.cbfuncptr , this.lpData);
            }
            // Closing the form happens only after both callbacks have returned.
            this.Close();
        }

        /// <summary>
        /// プログレス
        /// </summary>
        /// <param name="phase"></param>
        private void ReportProgress(int phase)
        {
            if (HandleProgress != null)
            {
                // Progress is not reported during a re-login, so the login pages do not move the
                // bar backwards to phases 1 and 2.
                if (this.m_relogin)
                {
                    return;
                }
                int val = 0;
                if (phase < 16)
                {
                    // Phases 1 to 15 spread evenly over 0 to 25 percent with integer division:
                    // phase 3 gives 75/15 = 5 and phase 15 gives 25.
                    val = phase * 25 / 15;
                }
                else if (phase == 16)
                {
                    this.sharepagecount++;
                    // Each share detail page adds a step: with 6 shares, the third gives 3*25/6 =
                    // 12, plus 25 = 37 percent.
                    val = ((this.sharepagecount * 25) / this.sharemaxpage) + 25;
                }
                else if (phase == 17)
                {
                    this.grouppagecount++;
                    // Groups fill 50 to 75 percent: with 4 groups, the second gives 2*25/4 = 12,
                    // plus 50 = 62.
                    val = ((this.grouppagecount * 25) / this.groupmaxpage) + 50;
                }
                else if (phase == 18)
                {
                    this.userpagecount++;
                    // Users fill 75 to 100 percent: with 10 users, the tenth gives 10*25/10 = 25,
                    // plus 75 = 100.
                    val = ((this.userpagecount * 25) / this.usermaxpage) + 75;
                }
                // Caps the value at 100, for example when more pages are reported than the list
                // counted.
                if (val > 100)
                {
                    val = 100;
                }

                HandleProgress(val, this.cbprogfuncptr, this.lpData);

            }
        }
    }
}
