/*
 * Reads a device's web administration pages one at a time and copies the settings shown on them
 * into ZalnetecInfo. StartCrawl queues a fixed list of admin pages, each URL carrying the encoded
 * admin password. It then visits them in queue order and stops on a failed navigation, a non-zero
 * ResultCode or a signalled cancel handle. ParseParameter is subscribed to DocCompleted and picks
 * a branch by the end of the URL path. Each branch reads inputs, selects or table cells, and some
 * branches append more URLs (share details, group details, quota pages) to crawllist, which the
 * running loop also visits. The menu page must be parsed first because it sets NasType for later
 * branches, list pages must come before the quota pages that match names against them, and
 * ReportProgress turns phase numbers into a percentage from the shared pagecount and maxpagecount.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Web;
using RestoreLib.Xml;
using System.Windows.Forms;

namespace RestoreLib.Crawler
{
    /// <summary>
    /// Crawls the appliance's web administration pages and fills ZalnetecInfo with the settings it
    /// finds. StartCrawl drives the navigation, and ParseParameter parses each page once it has
    /// loaded.
    /// </summary>
    class CCrawlerHDLGT : CCrawlerBase
    {
        /// <summary>
        /// Percent for each early phase: phases 1 to 4 report phase times this value, so the group
        /// list page at phase 4 reports 8. That is the same fixed base the later phases start from,
        /// so progress does not drop when the first later page reports.
        /// </summary>
        public const int PREDEFINE_PROGRESSTICK = 2;
        /// <summary>
        /// The two device families told apart by the menu page title. A NASTYPE field holds HDL_GT,
        /// its default value, until the menu page assigns it.
        /// </summary>
        enum NASTYPE { HDL_GT, HDL_GTR };
        /// <summary>
        /// StartCrawl queues these in array order. menu_admin.cgi is first because it sets NasType.
        /// user_list and group_list come before any quota page they queue, and those quota pages
        /// look up names gathered from the list and detail pages. The paths are relative and are
        /// joined to the base URI by plain string concatenation, so the base URI needs a trailing
        /// slash for them to resolve under it.
        /// </summary>
        protected string[] presetpages =
        {
            "menu_admin.cgi",
            "gate/share_list.cgi",
            "gate/user_list.cgi",
            "gate/group_list.cgi",
            "gate/info_system.cgi",
            "gate/ms_network.cgi",
            "gate/service.cgi",
            "gate/network.cgi",
            "gate/diskscan.cgi",
            "gate/spindown.cgi",
            "gate/mailconfig.cgi",
            "gate/mailnotify.cgi",
            "gate/capacity.cgi",
            "gate/brightness.cgi",
            "gate/ups.cgi",
            "gate/schedule.cgi",
            "gate/warn_buzzer.cgi"
        };

        /// <summary>
        /// Number of pages at phase 5 or later reported so far. It is the numerator of the progress
        /// fraction and is reset by each StartCrawl.
        /// </summary>
        private int pagecount;
        /// <summary>
        /// Pages still expected to report a later phase. It starts as the number of presets, drops
        /// by one for each of phases 1 to 4, and grows by one for every URL ParseParameter appends.
        /// Example with 17 presets and no appended links: 17 - 4 = 13.
        /// </summary>
        private int maxpagecount;


        /// <summary>
        /// Assigned only by the menu page branch. The service branch, the user list branch and the
        /// group list branch read it, and StartCrawl does not reset it between crawls.
        /// </summary>
        private NASTYPE NasType;
        /// <summary>
        /// Hooks ParseParameter to DocCompleted once per instance, so every page this crawler loads
        /// is handed to that parser.
        /// </summary>
        public CCrawlerHDLGT()
        {
            DocCompleted += new DocCompletedEventHandler(ParseParameter);
        }

        /// <summary>
        /// Returns true when every queued page was visited, and also when the user cancelled, with
        /// ResultCode then set to ERR_USERCANCELED. Returns false after a navigation failure or
        /// when a page left a non-zero ResultCode. BaseUri and AdminPassword are stored because
        /// ParseParameter reads them when it builds the extra URLs it queues.
        /// </summary>
        public override bool StartCrawl(Uri baseuri, string adminname, string adminpasswd)
        {
            BaseUri = baseuri;
            AdminPassword = adminpasswd;
            StatusText = "ホストに接続しています...";
            // Cleared before crawling because the loop below and every ParseParameter branch treat
            // any non-zero value as a signal to stop. Nothing here resets the data gathered in
            // ZalnetecInfo.
            ResultCode = 0;

            writeLog(baseuri.Host + "へのクロールを開始します");

            // キュー初期化
            crawllist.Clear();

            // 進捗報告準備
            pagecount = 0;
            // Both counters restart for this crawl; the loop below then adds one to maxpagecount
            // for each preset page it queues.
            maxpagecount = 0;
            // HDL-GT predefined pages
            for (int i = 0;i < presetpages.Length;i++)
            {
                // The query carries adminpasshtm with the URL-encoded password, then next with the
                // encoded form of the page path with a leading slash. For example, gate/ups.cgi
                // gets next set to the encoded /gate/ups.cgi. The password therefore travels in
                // every preset URL.
                string url = baseuri.AbsoluteUri + presetpages[i];
                url += "?adminpasshtm=" + System.Web.HttpUtility.UrlEncode(adminpasswd) + "&";
                url += "next=" + System.Web.HttpUtility.UrlEncode("/" + presetpages[i]);
                crawllist.Add(url);
                maxpagecount++;
            }

            // 巡回開始
            for (int pageIndex = 0;pageIndex < crawllist.Count;pageIndex++)
            {
                // データ取得保留フラグがクリアされるまでループさせる
                if (stealthBrowser.navigateAndWait(crawllist[pageIndex]))
                {
                    // ページ取得結果ステータス
                    if (ResultCode != 0)
                    {
                        // A page that set an error code (wrong password, unexpected page,
                        // unsupported firmware) ends the crawl here, and the pages still in
                        // crawllist are never requested.
                        return false;
                    }

                    // キャンセルイベントを取得
                    if (hCancel != IntPtr.Zero)
                    {
                        // Polled with a timeout only after a successful page, so cancellation is
                        // noticed between pages and never in the middle of one.
                        if (CRestoreLib.WaitForSingleObject(hCancel, CRestoreLib.WAITFORSINGLEOBJECT_TIMEOUT) == CRestoreLib.WAIT_OBJECT_0)
                        {
                            ResultCode = CRestoreLib.ERR_USERCANCELED;
                            // Cancel is reported as a normal stop with true. Callers tell it apart
                            // from a full crawl only by ResultCode.
                            return true;
                        }
                    }
                }
                else
                {
                    // navigateAndWait failed: the page could not be requested or did not load in
                    // time.
                    ResultCode = CRestoreLib.ERR_NETWORK;
                    // A failed navigation ends the crawl at once, and the remaining queued pages
                    // are not tried.
                    return false;
                }
            }

            // Reached only after the index passes crawllist.Count, which is read again on every
            // iteration. URLs that ParseParameter appended during the crawl were therefore visited
            // too, after the presets and in the order they were appended.
            return true;
        }

        /// <summary>
        /// Handles one loaded page. The page is chosen by the end of its URL path, and each branch
        /// writes only the part of ZalnetecInfo that belongs to that page. Any failure is reported
        /// through ResultCode rather than by throwing.
        /// </summary>
        void ParseParameter(object sender, DocCompletedEventArgs e)
        {
            writeLog("処理中： " + e.Doc.Url.AbsolutePath);
            // Only the path is matched, so the query string, including adminpasshtm, never changes
            // which branch runs. The branches test EndsWith in a fixed order, and most of them
            // return when their own work is done.
            string urlpath = e.Doc.Url.AbsolutePath;

            // パースヘルパ
            HtmlElementCollection parseCollection = null;

            // エラー
            if (ResultCode != 0)
            {
                // Once any page has recorded an error, later loads are ignored, so the first error
                // code is the one kept.
                return;
            }

            //パスワードミス
            if (e.Doc.Body.InnerText.Contains("管理者パスワードが違います"))
            {
                // The body text is searched for the wrong-admin-password message before any
                // parsing. A match sets ERR_LOGIN, which StartCrawl reads after this navigation
                // and then stops.
                ResultCode = CRestoreLib.ERR_LOGIN;
                return;
            }

            //想定外のページ
            if (IsPageError(urlpath, e.Doc.Body.InnerText))
            {
                // IsPageError gets both the path and the body text; a true result stops the crawl
                // with ERR_INVALIDPAGE before any fields are read.
                ResultCode = CRestoreLib.ERR_INVALIDPAGE;
                return;
            }

            /************************
             * メニュー画面
             ************************/
            if (urlpath.EndsWith("menu_admin.cgi"))
            {
                // Phase 1 counts as an early phase, so it lowers maxpagecount instead of raising
                // pagecount.
                ReportProgress(1);
                // The title prefix decides the family. Each prefix includes the word that follows
                // the model code, so a title for the second family does not satisfy this first
                // test.
                if (e.Doc.Title.StartsWith("HDL-GT series"))
                {
                    NasType = NASTYPE.HDL_GT;
                    ZalnetecInfo.DeviceInfo.ProductName = "HDL-GT";
                }
                else if (e.Doc.Title.StartsWith("HDL-GTR series"))
                {
                    NasType = NASTYPE.HDL_GTR;
                    ZalnetecInfo.DeviceInfo.ProductName = "HDL-GTR";
                }
                else
                {
                    //想定外のページ
                    ResultCode = CRestoreLib.ERR_INVALIDPAGE;
                    // Any other title stops the crawl with ERR_INVALIDPAGE before any settings
                    // page is parsed.
                    return;
                }
                return;
            }

            /************************
             * MicrosoftNetwork画面
             ************************/
            if (urlpath.EndsWith("gate/ms_network.cgi"))
            {
                ReportProgress(6);
                parseCollection = e.Doc.GetElementsByTagName("input");
                // Mode flags set by the checked security radio and read by later inputs in the
                // same loop. The radio must therefore come before workgrouphtm, pdcname, realm,
                // adminuser and adminpwd in document order for those values to be routed by mode.
                bool isDomainused = false;
                bool isADused = false;
                foreach (HtmlElement input in parseCollection)
                {
                    string name  = input.GetAttribute("name");
                    string value = input.GetAttribute("value");
                    if (name.Equals("netbioshtm"))
                    {
                        ZalnetecInfo.NetworkInfo.HostInfo.HostName = value;
                    }
                    else if (name.Equals("commenthtm"))
                    {
                        ZalnetecInfo.NetworkInfo.HostInfo.HostDescription = value;
                    }
                    else if (name.Equals("security"))
                    {
                        // Only the checked radio is used. Here the checked attribute is compared
                        // with the exact text True, while other branches use Convert.ToBoolean.
                        // The value user maps to WG, domain to NT and ADS to AD; any other value
                        // leaves Method as it was.
                        if (input.GetAttribute("checked").Equals("True"))
                        {
                            if (value.Equals("user"))
                            {
                                ZalnetecInfo.NetworkInfo.MsNetwork.Method = "WG";
                            }
                            else if (value.Equals("domain"))
                            {
                                ZalnetecInfo.NetworkInfo.MsNetwork.Method = "NT";
                                isDomainused = true;
                            }
                            else if (value.Equals("ADS"))
                            {
                                ZalnetecInfo.NetworkInfo.MsNetwork.Method = "AD";
                                isADused = true;
                            }
                        }
                    }
                    else if (name.Equals("workgrouphtm"))
                    {
                        // One page field feeds three destinations: the NT domain name, the
                        // directory NetBIOS name, or, when neither flag is set, the workgroup
                        // name.
                        if (isDomainused)
                        {
                            ZalnetecInfo.NetworkInfo.MsNetwork.NTDomain.DomainName = value;
                        }
                        else if (isADused)
                        {
                            ZalnetecInfo.NetworkInfo.MsNetwork.ActiveDirectory.NetbiosName = value;
                        }
                        else
                        {
                            ZalnetecInfo.NetworkInfo.MsNetwork.Workgroup.WorkgroupName = value;
                        }
                    }
                    else if (name.Equals("pdcname"))
                    {
                        // The controller name is kept only in NT or AD mode; in workgroup mode it
                        // is dropped.
                        if (isDomainused)
                        {
                            ZalnetecInfo.NetworkInfo.MsNetwork.NTDomain.DomainController = value;
                        }
                        else if (isADused)
                        {
                            ZalnetecInfo.NetworkInfo.MsNetwork.ActiveDirectory.DomainController = value;
                        }
                    }
                    else if (name.Equals("realm"))
                    {
                        // realm, adminuser and adminpwd are stored only in AD mode. The admin
                        // password is copied as plain text into ZalnetecInfo.
                        if (isADused)
                        {
                            ZalnetecInfo.NetworkInfo.MsNetwork.ActiveDirectory.FullDns = value;
                        }
                    }
                    else if (name.Equals("adminuser"))
                    {
                        if (isADused)
                        {
                            ZalnetecInfo.NetworkInfo.MsNetwork.ActiveDirectory.AdminName = value;
                        }
                    }
                    else if (name.Equals("adminpwd"))
                    {
                        if (isADused)
                        {
                            ZalnetecInfo.NetworkInfo.MsNetwork.ActiveDirectory.AdminPassword = value;
                        }
                    }
                    else if (name.Equals("wins1"))
                    {
                        // The WINS address arrives as four octet fields joined with dots, and each
                        // part is used only when non-empty. For example, 10, 0, 0 and 5 become
                        // 10.0.0.5. With all four empty, WinsSrv is not touched at all.
                        if (value.Length > 0)
                        {
                            ZalnetecInfo.NetworkInfo.MsNetwork.WinsSrv = value;
                        }
                    }
                    else if (name.Equals("wins2"))
                    {
                        if (value.Length > 0)
                        {
                            // This appends instead of assigning, so the result depends on wins1
                            // having set the start of the value earlier in this same loop.
                            ZalnetecInfo.NetworkInfo.MsNetwork.WinsSrv += "." + value;
                        }
                    }
                    else if (name.Equals("wins3"))
                    {
                        if (value.Length > 0)
                        {
                            ZalnetecInfo.NetworkInfo.MsNetwork.WinsSrv += "." + value;
                        }
                    }
                    else if (name.Equals("wins4"))
                    {
                        if (value.Length > 0)
                        {
                            ZalnetecInfo.NetworkInfo.MsNetwork.WinsSrv += "." + value;
                        }
                    }
                }
                return;
            }

            /************************
             * SERVICE画面
             ************************/
            if (urlpath.EndsWith("gate/service.cgi"))
            {
                // Phase 7. The four service switches are read from checkboxes by input name.
                ReportProgress(7);
                parseCollection = e.Doc.GetElementsByTagName("input");
                foreach (HtmlElement input in parseCollection)
                {
                    string name = input.GetAttribute("name");
                    string value = input.GetAttribute("value");
                    // Each switch only ever sets its flag to true. An unchecked box leaves the
                    // flag with whatever value it already held.
                    if (name.Equals("samba"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            ZalnetecInfo.NetworkInfo.ShareService.MsShare.Enabled = true;
                        }
                    }
                    else if (name.Equals("sambalog"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            ZalnetecInfo.NetworkInfo.ShareService.MsShare.AccessLog.Enabled = true;
                        }
                    }
                    else if (name.Equals("atalk"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            ZalnetecInfo.NetworkInfo.ShareService.AppleShare.Enabled = true;
                        }
                    }
                    else if (name.Equals("vsftpd"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            ZalnetecInfo.NetworkInfo.ShareService.FtpShare.Enabled = true;
                        }
                    }
                }
                // For the HDL_GT value, the AccessLog object is removed after the loop, which
                // discards any true set from sambalog above. This depends on the menu page having
                // set NasType earlier in the same crawl.
                if (NasType == NASTYPE.HDL_GT)
                {
                    ZalnetecInfo.NetworkInfo.ShareService.MsShare.AccessLog = null;
                }
                return;
            }

            /************************
             * NETWORK画面
             ************************/
            if (urlpath.EndsWith("gate/network.cgi"))
            {
                ReportProgress(8);
                // mtused picks where the MTU comes from: true means the preset dropdown, false
                // means the typed value. mtsize starts at 0 and stays 0 if no value converts.
                bool mtused = false;
                uint mtsize = 0;
                parseCollection = e.Doc.GetElementsByTagName("input");
                foreach (HtmlElement input in parseCollection)
                {
                    string name = input.GetAttribute("name");
                    string value = input.GetAttribute("value");
                    // Only the checked one of the DHCP radios counts. The value on means DHCP and
                    // stores Type CURRENT; any other value means fixed addressing with Type
                    // SETTING.
                    if (name.Equals("dhcpcheck1"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            if (value.Equals("on"))
                            {
                                ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.UseDHCP = true;
                                ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.IpSetting.Type = "CURRENT";
                            }
                            else
                            {
                                ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.UseDHCP = false;
                                ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.IpSetting.Type = "SETTING";
                            }
                        }
                    }
                    else if (name.Equals("ip1"))
                    {
                        // The address, mask, gateway and DNS server each arrive as four octet
                        // inputs. The first input assigns and the next three append a dot and
                        // their value, so ip1 to ip4 must appear in that order. For example, 192,
                        // 168, 0 and 10 give 192.168.0.10.
                        ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.IpSetting.IpAddress = value;
                    }
                    else if (name.Equals("ip2"))
                    {
                        ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.IpSetting.IpAddress += "." + value;
                    }
                    else if (name.Equals("ip3"))
                    {
                        ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.IpSetting.IpAddress += "." + value;
                    }
                    else if (name.Equals("ip4"))
                    {
                        ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.IpSetting.IpAddress += "." + value;
                    }
                    else if (name.Equals("subnet1"))
                    {
                        ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.IpSetting.SubnetMask = value;
                    }
                    else if (name.Equals("subnet2"))
                    {
                        ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.IpSetting.SubnetMask += "." + value;
                    }
                    else if (name.Equals("subnet3"))
                    {
                        ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.IpSetting.SubnetMask += "." + value;
                    }
                    else if (name.Equals("subnet4"))
                    {
                        ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.IpSetting.SubnetMask += "." + value;
                    }
                    else if (name.Equals("gateway1"))
                    {
                        ZalnetecInfo.NetworkInfo.TcpipInfo.CommonInfo.Gateway = value;
                    }
                    else if (name.Equals("gateway2"))
                    {
                        ZalnetecInfo.NetworkInfo.TcpipInfo.CommonInfo.Gateway += "." + value;
                    }
                    else if (name.Equals("gateway3"))
                    {
                        ZalnetecInfo.NetworkInfo.TcpipInfo.CommonInfo.Gateway += "." + value;
                    }
                    else if (name.Equals("gateway4"))
                    {
                        ZalnetecInfo.NetworkInfo.TcpipInfo.CommonInfo.Gateway += "." + value;
                    }
                    else if (name.Equals("dnsnamehtm"))
                    {
                        // The domain-name input is matched so it falls into no other branch, but
                        // its value is not stored.
                        ; //ドメイン名
                    }
                    else if (name.Equals("nameserver1"))
                    {
                        ZalnetecInfo.NetworkInfo.TcpipInfo.CommonInfo.DNSServer = value;
                    }
                    else if (name.Equals("nameserver2"))
                    {
                        ZalnetecInfo.NetworkInfo.TcpipInfo.CommonInfo.DNSServer += "." + value;
                    }
                    else if (name.Equals("nameserver3"))
                    {
                        ZalnetecInfo.NetworkInfo.TcpipInfo.CommonInfo.DNSServer += "." + value;
                    }
                    else if (name.Equals("nameserver4"))
                    {
                        ZalnetecInfo.NetworkInfo.TcpipInfo.CommonInfo.DNSServer += "." + value;
                    }
                    else if (name.Equals("mtucheck"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            // select means the dropdown size is used; manual leaves mtused false
                            // so the typed mtuval value is kept.
                            if (value.Equals("select"))
                            {
                                mtused = true;
                            }
                            else if (value.Equals("manual"))
                            {
                                mtused = false;
                            }
                        }
                    }
                    else if (name.Equals("mtuval"))
                    {
                        try
                        {
                            // Parsed whatever the mode radio says. A non-numeric entry is only
                            // traced, and mtsize keeps its previous value.
                            mtsize = Convert.ToUInt32(value);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.StackTrace);
                        }
                    }
                }
                if (mtused)
                {
                    // In dropdown mode, the selected option of the mtusize select overwrites the
                    // typed value. For example, typed 1500 with 4000 selected gives FrameSize
                    // 4000, while manual mode would keep 1500.
                    parseCollection = e.Doc.GetElementsByTagName("select");
                    foreach (HtmlElement element in parseCollection)
                    {
                        string selectname = element.GetAttribute("name");
                        if (selectname.Equals("mtusize"))
                        {
                            HtmlElementCollection options = element.GetElementsByTagName("option");
                            foreach (HtmlElement option in options)
                            {
                                if (Convert.ToBoolean(option.GetAttribute("selected")))
                                {
                                    try
                                    {
                                        mtsize = Convert.ToUInt32(option.GetAttribute("value"));
                                    }
                                    catch (Exception ex)
                                    {
                                        Trace.WriteLine(ex.StackTrace);
                                    }
                                }
                            }
                        }
                    }
                }
                // Stored even when nothing converted, so FrameSize can become 0.
                ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.Frame.FrameSize = mtsize;

                return;
            }

            /************************
             * 整合性チェック 画面
             ************************/
            if (urlpath.EndsWith("gate/diskscan.cgi"))
            {
                ReportProgress(9);
                parseCollection = e.Doc.GetElementsByTagName("input");
                foreach (HtmlElement input in parseCollection)
                {
                    string name = input.GetAttribute("name");
                    string value = input.GetAttribute("value");
                    // bk_cron with the checked value 1 turns the scheduled check on. No path here
                    // sets it back to false, and a non-numeric value is only traced.
                    if (name.Equals("bk_cron"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            try
                            {
                                int result = Convert.ToInt32(value);
                                if (result == 1)
                                {
                                    ZalnetecInfo.VolumeInfo.ActiveRepair.Enabled = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.StackTrace);
                            }
                        }
                    }
                    else if (name.Equals("bk_sun"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            // Checked weekday boxes add entries from DAY_OF_WEEK_SHORT by index, 0
                            // for the Sunday box through 6 for Saturday. Entries are appended, so
                            // the list is not cleared by this page.
                            ZalnetecInfo.VolumeInfo.ActiveRepair.ScheduleWeekday.Add(DAY_OF_WEEK_SHORT[0]);
                        }
                    }
                    else if (name.Equals("bk_mon"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            ZalnetecInfo.VolumeInfo.ActiveRepair.ScheduleWeekday.Add(DAY_OF_WEEK_SHORT[1]);
                        }
                    }
                    else if (name.Equals("bk_tue"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            ZalnetecInfo.VolumeInfo.ActiveRepair.ScheduleWeekday.Add(DAY_OF_WEEK_SHORT[2]);
                        }
                    }
                    else if (name.Equals("bk_wed"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            ZalnetecInfo.VolumeInfo.ActiveRepair.ScheduleWeekday.Add(DAY_OF_WEEK_SHORT[3]);
                        }
                    }
                    else if (name.Equals("bk_thu"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            ZalnetecInfo.VolumeInfo.ActiveRepair.ScheduleWeekday.Add(DAY_OF_WEEK_SHORT[4]);
                        }
                    }
                    else if (name.Equals("bk_fri"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            ZalnetecInfo.VolumeInfo.ActiveRepair.ScheduleWeekday.Add(DAY_OF_WEEK_SHORT[5]);
                        }
                    }
                    else if (name.Equals("bk_sat"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            ZalnetecInfo.VolumeInfo.ActiveRepair.ScheduleWeekday.Add(DAY_OF_WEEK_SHORT[6]);
                        }
                    }
                }

                // Every select on the page is scanned, but only the ones named bk_hour and
                // bk_minute are stored into the schedule time.
                parseCollection = e.Doc.GetElementsByTagName("select");
                foreach (HtmlElement element in parseCollection)
                {
                    string valueSetName = element.GetAttribute("name");
                    HtmlElementCollection options = element.Children;
                    foreach (HtmlElement option in options)
                    {
                        // The number converted is the value attribute of the select element
                        // itself, read once per child. The child's selected state only decides
                        // whether that number is stored. A conversion failure is traced and leaves
                        // the time field as it was.
                        string valueSet = element.GetAttribute("value");
                        if (System.Convert.ToBoolean(option.GetAttribute("selected")))
                        {
                            try
                            {
                                if (valueSetName.Equals("bk_hour"))
                                {
                                    ZalnetecInfo.VolumeInfo.ActiveRepair.ScheduleTime.TimeHour = Convert.ToUInt32(valueSet);
                                }
                                else if (valueSetName.Equals("bk_minute"))
                                {
                                    ZalnetecInfo.VolumeInfo.ActiveRepair.ScheduleTime.TimeMinites = Convert.ToUInt32(valueSet);
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.StackTrace);
                            }
                        }
                    }
                }
                return;
            }

            /************************
             * Hddスピンダウン 画面
             ************************/
            if (urlpath.EndsWith("gate/spindown.cgi"))
            {
                // Shared by every spin-down target below. The option scan must fill it before the
                // input scan reads it.
                uint spinminutes = 0;
                ReportProgress(10);
                // Scans every option element in the document, not one named select. Each selected
                // option overwrites the result, so the last selected one in document order wins.
                // The value is divided by 60 with integer division: 1800 gives 30 and 90 gives 1.
                parseCollection = e.Doc.GetElementsByTagName("option");
                foreach (HtmlElement element in parseCollection)
                {
                    if (Convert.ToBoolean(element.GetAttribute("selected")))
                    {
                        try
                        {
                            string time = element.GetAttribute("value");
                            spinminutes =  Convert.ToUInt32(time)/60;
                            ZalnetecInfo.SystemInfo.EcoInfo.DefaultTime.Minutes = spinminutes;
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.StackTrace);
                        }
                    }
                }
                parseCollection = e.Doc.GetElementsByTagName("input");
                foreach (HtmlElement input in parseCollection)
                {
                    string name = input.GetAttribute("name");
                    string value = input.GetAttribute("value");
                    // The internal-disk radio turns built-in spin-down on, with the same minutes,
                    // only when its checked value is 1.
                    if (name.Equals("sataraid1"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            try
                            {
                                int result = Convert.ToInt32(value);
                                if (result == 1)
                                {
                                    // The built-in disk uses the same spin-down minutes as the
                                    // default.
                                    ZalnetecInfo.SystemInfo.EcoInfo.BuiltinDisk.Enabled = true;
                                    ZalnetecInfo.SystemInfo.EcoInfo.BuiltinDisk.Minutes = spinminutes;
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.StackTrace);
                            }
                        }
                    }
                    else if (name.Equals("esata1"))
                    {
                        // Each external port entry is created with the shared minutes and starts
                        // disabled. It is added only when its input is checked, and enabled only
                        // when that value is 1, so an unchecked input adds nothing.
                        CXmlSysEcoTargetExtra target = new CXmlSysEcoTargetExtra();
                        target.Port = 1;
                        target.Minutes = spinminutes;
                        target.Enabled = false;
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            try
                            {
                                int result = Convert.ToInt32(value);
                                if (result == 1)
                                {
                                    target.Enabled = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.StackTrace);
                            }
                            // Added even when the value failed to convert; in that case Enabled
                            // stays false.
                            ZalnetecInfo.SystemInfo.EcoInfo.ESATADisk.Add(target);
                        }
                    }
                    else if (name.Equals("esata2"))
                    {
                        // Second external port, handled exactly like the first but numbered 2.
                        CXmlSysEcoTargetExtra target = new CXmlSysEcoTargetExtra();
                        target.Port = 2;
                        target.Minutes = spinminutes;
                        target.Enabled = false;
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            try
                            {
                                int result = Convert.ToInt32(value);
                                if (result == 1)
                                {
                                    target.Enabled = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.StackTrace);
                            }
                            ZalnetecInfo.SystemInfo.EcoInfo.ESATADisk.Add(target);
                        }
                    }
                    else if (name.Equals("usb1"))
                    {
                        // USB ports follow the same rules but go to USBDisk. They are numbered 1
                        // and 2 separately from the external-disk ports.
                        CXmlSysEcoTargetExtra target = new CXmlSysEcoTargetExtra();
                        target.Port = 1;
                        target.Minutes = spinminutes;
                        target.Enabled = false;
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            try
                            {
                                int result = Convert.ToInt32(value);
                                if (result == 1)
                                {
                                    target.Enabled = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.StackTrace);
                            }
                            ZalnetecInfo.SystemInfo.EcoInfo.USBDisk.Add(target);
                        }
                    }
                    else if (name.Equals("usb2"))
                    {
                        CXmlSysEcoTargetExtra target = new CXmlSysEcoTargetExtra();
                        target.Port = 2;
                        target.Minutes = spinminutes;
                        target.Enabled = false;
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            try
                            {
                                int result = Convert.ToInt32(value);
                                if (result == 1)
                                {
                                    target.Enabled = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.StackTrace);
                            }
                            ZalnetecInfo.SystemInfo.EcoInfo.USBDisk.Add(target);
                        }
                    }
                }
                return;
            }

            /************************
             * メール送信設定   画面
             ************************/
            if (urlpath.EndsWith("gate/mailconfig.cgi"))
            {
                ReportProgress(11);
                parseCollection = e.Doc.GetElementsByTagName("select");
                // Used when no option of the switch select is selected. It stays lowercase no,
                // while a selected option 0 yields uppercase NO.
                string pop_authtype = "no";
                foreach (HtmlElement element in parseCollection)
                {
                    string selectname = element.GetAttribute("name");
                    if (selectname.Equals("pop_before_smtp_switch"))
                    {
                        HtmlElementCollection options = element.GetElementsByTagName("option");
                        foreach (HtmlElement option in options)
                        {
                            bool selected = Convert.ToBoolean(option.GetAttribute("selected"));
                            if (selected)
                            {
                                // Upper-cased so the named mechanisms match whatever their case on
                                // the page. 0 maps to NO, 1 to POP, and the named mechanisms to
                                // PLAIN, LOGIN and CRAMMD5, with the hyphen dropped. An unknown
                                // value keeps the previous result.
                                string optionvalue = option.GetAttribute("value").ToUpper();
                                if (optionvalue.Equals("0"))
                                {
                                    pop_authtype = "NO";
                                }
                                else if (optionvalue.Equals("1"))
                                {
                                    pop_authtype = "POP";
                                }
                                else if (optionvalue.Equals("PLAIN"))
                                {
                                    pop_authtype = "PLAIN";
                                }
                                else if (optionvalue.Equals("LOGIN"))
                                {
                                    pop_authtype = "LOGIN";
                                }
                                else if (optionvalue.Equals("CRAM-MD5"))
                                {
                                    pop_authtype = "CRAMMD5";
                                }
                            }
                        }
                    }
                }
                // Written once after the scan, so this page always sets the auth type, even when
                // the select is missing.
                ZalnetecInfo.SystemInfo.MailInfo.MailAuth.Type = pop_authtype;

                parseCollection = e.Doc.GetElementsByTagName("input");
                foreach (HtmlElement input in parseCollection)
                {
                    string name = input.GetAttribute("name");
                    string value = input.GetAttribute("value");
                    if (name.Equals("mail_switch"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            try
                            {
                                int result = Convert.ToInt32(value);
                                if (result == 1)
                                {
                                    ZalnetecInfo.SystemInfo.MailInfo.Enabled = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.StackTrace);
                            }
                        }
                    }
                    else if (name.Equals("smtp_server"))
                    {
                        ZalnetecInfo.SystemInfo.MailInfo.SMTPServer.SMTPServer = value;
                    }
                    else if (name.Equals("smtp_port"))
                    {
                        try
                        {
                            // A port that is not a valid unsigned number is traced, and the
                            // previous Port is kept.
                            ZalnetecInfo.SystemInfo.MailInfo.SMTPServer.Port = UInt32.Parse(value);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.StackTrace);
                        }
                    }
                    else if (name.Equals("from"))
                    {
                        ZalnetecInfo.SystemInfo.MailInfo.MailFrom = value;
                    }
                    else if (name.Equals("to"))
                    {
                        // Empty recipient fields are skipped. Encoding is left empty here and
                        // filled in by the loop after this scan.
                        if (value.Length > 0)
                        {
                            CXmlMailto mailto = new CXmlMailto();
                            mailto.ToAddress = value;
                            mailto.Encoding = ""; //あとでエンコーディングの値が解析されたときに設定する
                            ZalnetecInfo.SystemInfo.MailInfo.MailtoList.MailtoList.Add(mailto);
                        }
                    }
                    else if (name.Equals("pop_server"))
                    {
                        ZalnetecInfo.SystemInfo.MailInfo.MailAuth.POPServer = value;
                    }
                    else if (name.Equals("pop_user"))
                    {
                        // The POP server, user name and password are stored whatever auth type was
                        // selected; the password is copied as plain text.
                        ZalnetecInfo.SystemInfo.MailInfo.MailAuth.SendUser.UserName = value;
                    }
                    else if (name.Equals("pop_pass"))
                    {
                        ZalnetecInfo.SystemInfo.MailInfo.MailAuth.SendUser.Password = value;
                    }
                }
                // Every recipient in the list with a non-empty address gets MailInfo.Encoding as
                // it stands at this point, including recipients added before this page. This
                // branch does not itself set that field.
                for (int i = 0; i < ZalnetecInfo.SystemInfo.MailInfo.MailtoList.MailtoList.Count; i++)
                {
                    if (ZalnetecInfo.SystemInfo.MailInfo.MailtoList.MailtoList[i].ToAddress.Length > 0)
                    {
                        ZalnetecInfo.SystemInfo.MailInfo.MailtoList.MailtoList[i].Encoding = ZalnetecInfo.SystemInfo.MailInfo.Encoding;
                    }
                }
                return;
            }

            /************************
             * メール送信内容   画面
             ************************/
            if (urlpath.EndsWith("gate/mailnotify.cgi"))
            {
                // Phase 12. Unlike most branches this one has no return. The later path tests all
                // fail for this page, so nothing else runs after it.
                ReportProgress(12);
                parseCollection = e.Doc.GetElementsByTagName("input");
                foreach (HtmlElement input in parseCollection)
                {
                    string name = input.GetAttribute("name");
                    string value = input.GetAttribute("value");
                    // Each event has a switch, an encoding input and an address input. A checked
                    // switch sets Enabled, and the address is added to that event's MailTo as is,
                    // empty text included. Encoding inputs and the remote backup group are matched
                    // but not stored. schedule maps to PowerOn, fantemp to Temparature and raid to
                    // DiskError.
                    if (name.Equals("backup_switch"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            ZalnetecInfo.SystemInfo.EventNotice.Backup.Enabled = true;
                        }
                    }
                    else if (name.Equals("backup_encode"))
                    {
                        ; //メールエンコーディング nothing to do
                    }
                    else if (name.Equals("backup_address"))
                    {
                        ZalnetecInfo.SystemInfo.EventNotice.Backup.MailTo.Add(value);
                    }
                    else if (name.Equals("remote_switch"))
                    {
                        ; //リモートバックアップ nothing to do
                    }
                    else if (name.Equals("remote_encode"))
                    {
                        ; //メールエンコーディング nothing to do
                    }
                    else if (name.Equals("remote_address"))
                    {
                        ; //リモートバックアップ宛先 nothing to do
                    }
                    else if (name.Equals("syslog_switch"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            ZalnetecInfo.SystemInfo.EventNotice.Syslog.Enabled = true;
                        }
                    }
                    else if (name.Equals("syslog_encode"))
                    {
                        ; //メールエンコーディング nothing to do
                    }
                    else if (name.Equals("syslog_address"))
                    {
                        ZalnetecInfo.SystemInfo.EventNotice.Syslog.MailTo.Add(value);
                    }
                    else if (name.Equals("schedule_switch"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            ZalnetecInfo.SystemInfo.EventNotice.PowerOn.Enabled = true;
                        }
                    }
                    else if (name.Equals("schedule_encode"))
                    {
                        ; //メールエンコーディング nothing to do
                    }
                    else if (name.Equals("schedule_address"))
                    {
                        ZalnetecInfo.SystemInfo.EventNotice.PowerOn.MailTo.Add(value);
                    }
                    else if (name.Equals("fantemp_switch"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            ZalnetecInfo.SystemInfo.EventNotice.Temparature.Enabled = true;
                        }
                    }
                    else if (name.Equals("fantemp_encode"))
                    {
                        ; //メールエンコーディング nothing to do
                    }
                    else if (name.Equals("fantemp_address"))
                    {
                        ZalnetecInfo.SystemInfo.EventNotice.Temparature.MailTo.Add(value);
                    }
                    else if (name.Equals("raid_switch"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            ZalnetecInfo.SystemInfo.EventNotice.DiskError.Enabled = true;
                        }
                    }
                    else if (name.Equals("raid_encode"))
                    {
                        ; //メールエンコーディング nothing to do
                    }
                    else if (name.Equals("raid_address"))
                    {
                        ZalnetecInfo.SystemInfo.EventNotice.DiskError.MailTo.Add(value);
                    }
                }
            }

            /************************
             * 容量モニタ設定   画面
             ************************/
            if (urlpath.EndsWith("gate/capacity.cgi"))
            {
                ReportProgress(13);
                parseCollection = e.Doc.GetElementsByTagName("input");
                // Read by capa_cron and repo_cron later in the same loop, so diskmail must come
                // before them in document order. If it comes after, those two switches are
                // ignored.
                bool diskMailUse = false;
                foreach (HtmlElement input in parseCollection)
                {
                    string name = input.GetAttribute("name");
                    string value = input.GetAttribute("value");
                    if (name.Equals("diskmail"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            try
                            {
                                int result = Convert.ToInt32(value);
                                if (result == 1)
                                {
                                    diskMailUse = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.StackTrace);
                            }
                        }
                    }
                    else if (name.Equals("diskmailaddr"))
                    {
                        if (value.Length > 0)
                        {
                            // A non-empty address goes to both the disk-full notice and the
                            // disk-use report, even when mail is switched off.
                            ZalnetecInfo.SystemInfo.EventNotice.DiskFull.MailTo.Add(value);
                            ZalnetecInfo.SystemInfo.Report.DiskUse.MailTo.Add(value);
                        }
                    }
                    else if (name.Equals("capa_cron"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            try
                            {
                                int result = Convert.ToInt32(value);
                                if (result == 1)
                                {
                                    // The disk-full notice needs both the capacity-check switch
                                    // and the mail switch with value 1.
                                    if (diskMailUse) ZalnetecInfo.SystemInfo.EventNotice.DiskFull.Enabled = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.StackTrace);
                            }
                        }
                    }
                    else if (name.Equals("repo_cron"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            try
                            {
                                int result = Convert.ToInt32(value);
                                if (result == 1)
                                {
                                    if (diskMailUse)
                                    {
                                        // The report switch enables both the quota notice and the
                                        // disk-use report, again only when mail is on.
                                        ZalnetecInfo.SystemInfo.EventNotice.Quota.Enabled = true;
                                        ZalnetecInfo.SystemInfo.Report.DiskUse.Enabled = true;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.StackTrace);
                            }
                        }
                    }
                    else if (name.Equals("repo_Sun"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            // Report days are stored as fixed lowercase three-letter names, and
                            // each checked box appends one.
                            ZalnetecInfo.SystemInfo.Report.DiskUse.Days.Add("sun");
                        }
                    }
                    else if (name.Equals("repo_Mon"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            ZalnetecInfo.SystemInfo.Report.DiskUse.Days.Add("mon");
                        }
                    }
                    else if (name.Equals("repo_Tue"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            ZalnetecInfo.SystemInfo.Report.DiskUse.Days.Add("tue");
                        }
                    }
                    else if (name.Equals("repo_Wed"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            ZalnetecInfo.SystemInfo.Report.DiskUse.Days.Add("wed");
                        }
                    }
                    else if (name.Equals("repo_Thu"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            ZalnetecInfo.SystemInfo.Report.DiskUse.Days.Add("thu");
                        }
                    }
                    else if (name.Equals("repo_Fri"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            ZalnetecInfo.SystemInfo.Report.DiskUse.Days.Add("fri");
                        }
                    }
                    else if (name.Equals("repo_Sat"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            ZalnetecInfo.SystemInfo.Report.DiskUse.Days.Add("sat");
                        }
                    }
                }
                // The selected option values of repo_hour and repo_minute become the report time.
                // Other selects are converted but discarded, and a failed conversion is traced.
                parseCollection = e.Doc.GetElementsByTagName("select");
                foreach (HtmlElement select in parseCollection)
                {
                    string name = select.GetAttribute("name");
                    HtmlElementCollection options = select.GetElementsByTagName("option");
                    foreach (HtmlElement option in options)
                    {
                        bool selected = Convert.ToBoolean(option.GetAttribute("selected"));
                        if (selected)
                        {
                            try
                            {
                                uint value = Convert.ToUInt32(option.GetAttribute("value"));
                                if (name.Equals("repo_hour"))
                                {
                                    ZalnetecInfo.SystemInfo.Report.DiskUse.Time.TimeHour = value;
                                }
                                else if (name.Equals("repo_minute"))
                                {
                                    ZalnetecInfo.SystemInfo.Report.DiskUse.Time.TimeMinites = value;
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.StackTrace);
                            }
                        }
                    }
                }
                return;
            }

            /************************
             * ＬＥＤ輝度  画面
             ************************/
            if (urlpath.EndsWith("gate/brightness.cgi"))
            {
                ReportProgress(14);
                parseCollection = e.Doc.GetElementsByTagName("input");
                // LED輝度  Xml外のパラメータ
                foreach (HtmlElement input in parseCollection)
                {
                    string name = input.GetAttribute("name");
                    string value = input.GetAttribute("value");
                    // The checked radio value maps 3 to high, 1 to medium and 0 to low. Any other
                    // value, such as 2, leaves LedType unchanged.
                    if (name.Equals("led_radio"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            try
                            {
                                int result = Convert.ToInt32(value);
                                if (result == 3)
                                {
                                    ZalnetecInfo.SystemInfo.LedType = "high";
                                }
                                else if (result == 1)
                                {
                                    ZalnetecInfo.SystemInfo.LedType = "medium";
                                }
                                else if (result == 0)
                                {
                                    ZalnetecInfo.SystemInfo.LedType = "low";
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.StackTrace);
                            }
                        }
                    }
                }
                return;
            }
            /************************
             * システム情報    画面
             ************************/
            if (urlpath.EndsWith("gate/info_system.cgi"))
            {
                ReportProgress(5);
                // Table rows are read as label and value pairs: the first child holds the label
                // and the second the value. Rows whose markup contains the help marker, and rows
                // with fewer than two children, are skipped.
                parseCollection = e.Doc.GetElementsByTagName("tr");
                // An optional Encrypted prefix followed by RAID and digits or plus signs, matched
                // without regard to case. For example, Encrypted RAID1 matches as a whole and
                // RAID1+0 matches as RAID1+0.
                Regex regex = new Regex(@"(Encrypted )?RAID[0-9+]+", RegexOptions.IgnoreCase);
                foreach (HtmlElement element in parseCollection)
                {
                    if (!element.OuterHtml.Contains("id=DoHelp"))
                    {
                        if (element.CanHaveChildren)
                        {
                            HtmlElementCollection childs = element.Children;
                            if (childs.Count >= 2)
                            {
                                if (childs[0].InnerText.Equals("システムバージョン"))
                                {
                                    // The version text is stored before the check, so it is kept
                                    // even when the check then fails.
                                    ZalnetecInfo.DeviceInfo.FirmwareVersion = childs[1].InnerText;
                                    // 2.12対応
                                    if (m_VersionList != null)
                                    {
                                        // An entry ending in <= is a lower bound: the text before
                                        // it must compare less than or equal to the firmware
                                        // string, so 2.10<= accepts 2.12. Any other entry must
                                        // match exactly. The comparison is textual, not numeric.
                                        // With m_VersionList null, every version passes.
                                        bool match = false;
                                        for (int i = 0; i < m_VersionList.Length; i++)
                                        {
                                            if (m_VersionList[i].EndsWith("<="))
                                            {
                                                if (m_VersionList[i].Substring(0, m_VersionList[i].Length - 2).
                                                    CompareTo(ZalnetecInfo.DeviceInfo.FirmwareVersion) <= 0)
                                                {
                                                    match = true;
                                                    break;
                                                }
                                            }
                                            else if (m_VersionList[i].Equals(ZalnetecInfo.DeviceInfo.FirmwareVersion))
                                            {
                                                match = true;
                                                break;
                                            }
                                        }
                                        if (match == false)
                                        {
                                            //バージョンチェックエラー
                                            ResultCode = CRestoreLib.ERR_UNSUPPORTEDFW;
                                            // Leaves the row loop at once. StartCrawl sees the
                                            // code after this page and stops the crawl.
                                            return;
                                        }
                                    }
                                }
                                else if (childs[0].InnerText.Contains("動作モード"))
                                {
                                    Match m = regex.Match(childs[1].InnerText);
                                    if (m.Success)
                                    {
                                        // Only the first match in the value cell is kept. The
                                        // Encrypted prefix is replaced by the Japanese word for
                                        // encrypted, so Encrypted RAID5 becomes 暗号化RAID5. The
                                        // replacement is case-sensitive even though the match is
                                        // not.
                                        ZalnetecInfo.StorageInfo.RaidType = m.Value.Replace("Encrypted ", "暗号化");
                                    }
                                }
                            }
                        }
                    }
                }
                return;
            }
            /************************
             * UPS 画面
             ************************/
            if (urlpath.EndsWith("gate/ups.cgi"))
            {
                ReportProgress(15);
                parseCollection = e.Doc.GetElementsByTagName("input");
                foreach (HtmlElement input in parseCollection)
                {
                    string name = input.GetAttribute("name");
                    string value = input.GetAttribute("value");
                    // The UPS warning is enabled only when the checked switch has value 1;
                    // otherwise the flag is left as it was.
                    if (name.Equals("upswarn_sw"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            try
                            {
                                int result = Convert.ToInt32(value);
                                if (result == 1)
                                {
                                    ZalnetecInfo.SystemInfo.UPSInfo.Warning.Enabled = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.StackTrace);
                            }
                        }
                    }
                }
                parseCollection = e.Doc.GetElementsByTagName("select");
                foreach (HtmlElement element in parseCollection)
                {
                    string name = element.GetAttribute("name");
                    HtmlElementCollection options = element.GetElementsByTagName("option");
                    foreach (HtmlElement option in options)
                    {
                        if (Convert.ToBoolean(option.GetAttribute("selected")))
                        {
                            try
                            {
                                // The selected value of the select named minute is divided by 60
                                // with integer division, so 300 becomes 5. This branch also has no
                                // return, and the remaining path tests do not match this page.
                                uint value = Convert.ToUInt32(option.GetAttribute("value"));
                                if (name.Equals("minute"))
                                {
                                    ZalnetecInfo.SystemInfo.UPSInfo.UPSTime.Minutes = value/60; 
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.StackTrace);
                            }
                        }
                    }
                }
            }

            /************************
             * 電源管理  画面
             ************************/
            if (urlpath.EndsWith("gate/schedule.cgi"))
            {
                ReportProgress(16);
                parseCollection = e.Doc.GetElementsByTagName("input");
                foreach (HtmlElement input in parseCollection)
                {
                    string name = input.GetAttribute("name");
                    string value = input.GetAttribute("value");
                    bool check = Convert.ToBoolean(input.GetAttribute("checked"));
                    // The checked function radio with value 1 turns auto resume on; other values
                    // leave it unchanged.
                    if (name.Equals("function"))
                    {
                        if (check)
                        {
                            try
                            {
                                int result = Convert.ToInt32(value);
                                if (result == 1)
                                {
                                    ZalnetecInfo.SystemInfo.PowerSetting.AutoResume.Enabled = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.StackTrace);
                            }
                        }
                    }
                }
                // Cleared first so the list holds only the days found on this page.
                ZalnetecInfo.SystemInfo.PowerSetting.PowerSchedule.DaySchedule.Clear();
                for (int day = 0; day < DAY_OF_WEEK_SHORT.Length;day++)
                {
                    // Element ids are built from the DAY_OF_WEEK_SHORT entry plus a suffix:
                    // _en_up_f for the power-on checkbox and _en_down_f for power-off. A day is
                    // recorded only when both checkboxes exist, and days lacking either are left
                    // out.
                    HtmlElement onCheck = e.Doc.GetElementById(DAY_OF_WEEK_SHORT[day] + "_en_up_f");
                    HtmlElement offCheck = e.Doc.GetElementById(DAY_OF_WEEK_SHORT[day] + "_en_down_f");
                    if ((onCheck != null) && (offCheck != null))
                    {
                        CXmlSysPowerDayschedule daySchedule = new CXmlSysPowerDayschedule();
                        // The entry takes the long name at the same index of DAY_OF_WEEK, so both
                        // arrays must list the days in the same order.
                        daySchedule.Day = DAY_OF_WEEK[day];
                        daySchedule.OnTime.Enabled = Convert.ToBoolean(onCheck.GetAttribute("checked"));
                        daySchedule.OffTime.Enabled = Convert.ToBoolean(offCheck.GetAttribute("checked"));

                        // The hour and minute select ids follow the same pattern, with _hh_ or
                        // _mm_ in place of _en_.
                        HtmlElement onHour = e.Doc.GetElementById(DAY_OF_WEEK_SHORT[day] + "_hh_up_f");
                        HtmlElement onMin = e.Doc.GetElementById(DAY_OF_WEEK_SHORT[day] + "_mm_up_f");
                        HtmlElement offHour = e.Doc.GetElementById(DAY_OF_WEEK_SHORT[day] + "_hh_down_f");
                        HtmlElement offMin = e.Doc.GetElementById(DAY_OF_WEEK_SHORT[day] + "_mm_down_f");
                        
                        HtmlElementCollection onHourSelect = onHour.GetElementsByTagName("option");
                        HtmlElementCollection onMinSelect = onMin.GetElementsByTagName("option");
                        HtmlElementCollection offHourSelect = offHour.GetElementsByTagName("option");
                        HtmlElementCollection offMinSelect = offMin.GetElementsByTagName("option");
                        // Each of the four scans stops at the first selected option, whether or
                        // not it converts. On failure, the field keeps the value the new schedule
                        // object gave it.
                        foreach (HtmlElement option in onHourSelect)
                        {
                            if (Convert.ToBoolean(option.GetAttribute("selected")))
                            {
                                try
                                {
                                    daySchedule.OnTime.Hour = Convert.ToUInt32(option.GetAttribute("value"));
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    Trace.WriteLine(ex.StackTrace);
                                    break;
                                }
                            }
                        }
                        foreach (HtmlElement option in onMinSelect)
                        {
                            if (Convert.ToBoolean(option.GetAttribute("selected")))
                            {
                                try
                                {
                                    daySchedule.OnTime.Minutes = Convert.ToUInt32(option.GetAttribute("value"));
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    Trace.WriteLine(ex.StackTrace);
                                    break;
                                }
                            }
                        }
                        foreach (HtmlElement option in offHourSelect)
                        {
                            if (Convert.ToBoolean(option.GetAttribute("selected")))
                            {
                                try
                                {
                                    daySchedule.OffTime.Hour = Convert.ToUInt32(option.GetAttribute("value"));
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    Trace.WriteLine(ex.StackTrace);
                                    break;
                                }
                            }
                        }
                        foreach (HtmlElement option in offMinSelect)
                        {
                            if (Convert.ToBoolean(option.GetAttribute("selected")))
                            {
                                try
                                {
                                    daySchedule.OffTime.Minutes = Convert.ToUInt32(option.GetAttribute("value"));
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    Trace.WriteLine(ex.StackTrace);
                                    break;
                                }
                            }
                        }
                        // Added whatever the enabled states are, so a day with both switches off
                        // still gets an entry with its times.
                        ZalnetecInfo.SystemInfo.PowerSetting.PowerSchedule.DaySchedule.Add(daySchedule);
                    }
                }
                return;
            }
            /************************
             * ブザー警告   画面
             ************************/
            if (urlpath.EndsWith("gate/warn_buzzer.cgi"))
            {
                ReportProgress(17);
                parseCollection = e.Doc.GetElementsByTagName("input");
                foreach (HtmlElement input in parseCollection)
                {
                    string name = input.GetAttribute("name");
                    string value = input.GetAttribute("value");
                    // Every checked input with numeric value 1 sets the Repeat flag named by that
                    // input. Checked inputs with non-numeric values are traced and skipped, and
                    // Repeat is never set to false here.
                    if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                    {
                        try
                        {
                            int result = Convert.ToInt32(value);
                            if (result == 1)
                            {
                                if (name.Equals("raid_radio"))
                                {
                                    ZalnetecInfo.SystemInfo.EventNotice.DiskError.Repeat = true;
                                }
                                else if (name.Equals("space_radio"))
                                {
                                    ZalnetecInfo.SystemInfo.EventNotice.DiskFull.Repeat = true;
                                }
                                else if (name.Equals("ups_radio"))
                                {
                                    ZalnetecInfo.SystemInfo.EventNotice.UPS.Repeat = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.StackTrace);
                        }
                    }
                }
                return;
            }
            /************************
             * 共有フォルダ画面  ヘルパー
             ************************/
            if (urlpath.EndsWith("gate/share_list.cgi"))
            {
                ReportProgress(2);
                parseCollection = e.Doc.GetElementsByTagName("table");
                // Strips the one-time token parameter, made of lowercase letters and digits, from
                // detail links before they are queued.
                Regex shareinfoQueryRemoveregex = new Regex(@"&onetime_token=[0-9a-z]+");
                foreach (HtmlElement element in parseCollection)
                {
                    //入れ子になった内部のテーブルはスルー
                    if (element.InnerHtml.Contains("<TABLE"))
                    {
                        // Skips any table that contains another table, judged by a case-sensitive
                        // search for <TABLE in its inner markup. Only innermost tables are read,
                        // so their rows are not read twice.
                        continue;
                    }
                    //TBODYは使われていないことを確認
                    //パーサー記述の都合上tbody,thead境界判別が不能
                    //TABLE要素の直下にtrとして並んでいる想定でコーディング
                    //TABLE->TBODY->tr となっていた場合、TABLE->tr->td で取得できない
                    HtmlElementCollection rows = element.GetElementsByTagName("tr");
                    foreach (HtmlElement rowelement in rows)
                    {
                        HtmlElementCollection columns = rowelement.GetElementsByTagName("td");
                        // Rows with fewer than four cells, such as headers, are ignored. Detail
                        // links are looked for only in the second cell, by their link text.
                        if (columns.Count >= 4)
                        {
                            HtmlElementCollection links = columns[1].GetElementsByTagName("a");
                            foreach (HtmlElement linkelement in links)
                            {
                                if (linkelement.InnerText.Equals("詳細"))
                                {
                                    // Rewrite example:
                                    // /gate/wait_page.cgi?next=/gate/share_info.cgi&name=x&onetime_token=ab12
                                    // first loses the token, then the wait-page prefix, giving
                                    // /gate/share_info.cgi&name=x. Each remaining & then becomes
                                    // ?adminpasshtm=<encoded password>&, giving
                                    // /gate/share_info.cgi?adminpasshtm=...&name=x. A link with
                                    // two remaining & would get the password inserted twice.
                                    string linkstring = linkelement.GetAttribute("href");
                                    linkstring = shareinfoQueryRemoveregex.Replace(linkstring, "");
                                    linkstring = linkstring.Replace("/gate/wait_page.cgi?next=", "");
                                    linkstring = linkstring.Replace("&", "?adminpasshtm=" + System.Web.HttpUtility.UrlEncode(AdminPassword) + "&");
                                    // Appended to the live queue and counted in maxpagecount so
                                    // progress accounts for it. StartCrawl visits it after all
                                    // preset pages.
                                    crawllist.Add(linkstring);
                                    maxpagecount++;
                                }
                            }
                        }
                    }

                }
                return;
            }

            /************************
             * 共有フォルダ詳細  画面
             ************************/
            if (urlpath.EndsWith("gate/share_info.cgi"))
            {
                // The first table on the page is skipped; the rest are read as label and value
                // rows.
                bool isFirstTable = true;
                ReportProgress(18);
                // One share object per detail page. It is filled from the rows and added to
                // FolderList after every table has been read.
                CXmlShareFolder share = new CXmlShareFolder();
                // Matches the read-write or read-only marker text so it can be removed from user
                // and group names.
                Regex regex = new Regex(@"(（読み書き可能）|（読み取り専用）)");
                parseCollection = e.Doc.GetElementsByTagName("table");
                foreach (HtmlElement element in parseCollection)
                {
                    if (isFirstTable)
                    {
                        isFirstTable = false;
                        continue;
                    }
                    //TBODYは使われていないことを確認
                    //パーサー記述の都合上tbody,thead境界判別が不能
                    //TABLE要素の直下にtrとして並んでいる想定でコーディング
                    //TABLE->TBODY->tr となっていた場合、TABLE->tr->td で取得できない
                    HtmlElementCollection rows = element.GetElementsByTagName("tr");
                    foreach (HtmlElement rowelement in rows)
                    {
                        HtmlElementCollection columns = rowelement.GetElementsByTagName("td");
                        //プロパティは２カラムのはず
                        if (columns.Count >= 2)
                        {
                            string infoname = columns[0].InnerText;
                            if (infoname.Equals("共有フォルダ名"))
                            {
                                // The folder name is also appended to ShareTargetBase from the
                                // resources to form ShareTarget.
                                share.FolderName = columns[1].InnerText;
                                // 2.12対応
                                share.ShareTarget = RestoreLib.Properties.Resources.ShareTargetBase + columns[1].InnerText;
                            }
                            else if (infoname.Equals("コメント"))
                            {
                                share.FolderDescription = columns[1].InnerText;
                            }
                            else if (infoname.Equals("使用ボリューム"))
                            {
                                // The volume row is recognised and deliberately not stored.
                                ; //not support
                            }
                            else if (infoname.Equals("対象ユーザ"))
                            {
                                // The whole user cell is treated as one entry. The read-only
                                // marker sets the read-only flag, and the all-users text turns
                                // detail permissions off. Otherwise, the cell text with its
                                // markers removed and trimmed is added as a single user name to
                                // the read-only or read-write member list.
                                string userlist = columns[1].InnerText.Trim();
                                bool isreadonly = userlist.Contains("（読み取り専用）");
                                bool iseveryone = userlist.Contains("すべてのユーザ");
                                string username_s = regex.Replace(userlist, "").Trim();
                                share.Permission.ReadOnly.Enabled = isreadonly;
                                if (iseveryone)
                                {
                                    //WinRestoreの場合、沼に設定されない場合はLAを喰わせない
                                    share.Permission.DetailPermission.Enabled = false;
                                }
                                else
                                {
                                    share.Permission.DetailPermission.Enabled = true;
                                    if (isreadonly)
                                    {
                                        share.Permission.DetailPermission.ReadonlyMember.UserList.UserList.Add(
                                            new CXmlNameElement(username_s));
                                    }
                                    else
                                    {
                                        share.Permission.DetailPermission.ReadwriteMember.UserList.UserList.Add(
                                            new CXmlNameElement(username_s));
                                    }
                                }
                            }
                            else if (infoname.Equals("対象グループ"))
                            {
                                string group = columns[1].InnerText.Trim();
                                bool isreadonly = group.Contains("（読み取り専用）");
                                string group_s = regex.Replace(group, "");
                                // The group row sets the same ReadOnly flag as the user row, so
                                // whichever row comes later decides it. It also always turns
                                // detail permissions on, even when the user row had turned them
                                // off.
                                share.Permission.ReadOnly.Enabled = isreadonly;
                                share.Permission.DetailPermission.Enabled = true;
                                if (isreadonly)
                                {
                                    share.Permission.DetailPermission.ReadonlyMember.GroupList.GroupList.Add(new CXmlNameElement(group_s));
                                }
                                else
                                {
                                    share.Permission.DetailPermission.ReadwriteMember.GroupList.GroupList.Add(new CXmlNameElement(group_s));
                                }
                            }
                            else if (infoname.Equals("対象サービス"))
                            {
                                string target = columns[1].InnerText.Trim();
                                // The three service flags are tested independently, so a cell
                                // listing several services turns each of them on.
                                if (target.Contains("Microsoftネットワーク ファイル共有"))
                                {
                                    share.ShareService.MsShare.Enabled = true;
                                }
                                if (target.Contains("AppleShareネットワーク ファイル共有"))
                                {
                                    share.ShareService.AppleShare.Enabled = true;
                                }
                                if (target.Contains("FTPを許可"))
                                {
                                    share.ShareService.FTPShare.Enabled = true;
                                }
                            }
                            else if (infoname.Equals("ごみ箱機能"))
                            {
                                string target = columns[1].InnerText.Trim();
                                // The trash feature is on only when the trimmed cell equals the
                                // enabled text exactly.
                                if (target.Equals("有効"))
                                {
                                    share.ShareService.MsShare.Trash.Enabled = true;
                                }
                            }
                        }
                    }
                }
                // Added once per detail page, even when no recognised row was found.
                ZalnetecInfo.ShareInfo.FolderList.Add(share);
                return;
            }

            /************************
             * ユーザリスト  画面  ヘルパー
             ************************/
            if (urlpath.EndsWith("gate/user_list.cgi"))
            {
                ReportProgress(3);
                // Cleared first because this page supplies the users. quota_user.cgi later sets
                // limits on these entries by name.
                ZalnetecInfo.UserList.UserList.Clear();
                parseCollection = e.Doc.GetElementsByTagName("table");
                foreach (HtmlElement element in parseCollection)
                {
                    //入れ子になった内部のテーブルはスルー
                    if (element.InnerHtml.Contains("<TABLE"))
                    {
                        continue;
                    }
                    //TBODYは使われていないことを確認
                    //パーサー記述の都合上tbody,thead境界判別が不能
                    //TABLE要素の直下にtrとして並んでいる想定でコーディング
                    //TABLE->TBODY->tr となっていた場合、TABLE->tr->td で取得できない
                    HtmlElementCollection rows = element.GetElementsByTagName("tr");
                    foreach (HtmlElement rowelement in rows)
                    {
                        HtmlElementCollection columns = rowelement.GetElementsByTagName("td");
                        if (columns.Count >= 3)
                        {
                            // タイトルバー判定用処理を追加
                            if (columns[1].InnerText.Contains("パスワード変更"))
                            {
                                // Only rows whose second cell contains the password-change link
                                // text count as users, which skips the title row. The name comes
                                // from the first cell and the description from the third, both
                                // trimmed. The id, group id, password and full name are set to
                                // null and not parsed.
                                CXmlUser user = new CXmlUser(columns[0].InnerText.Trim());
                                user.UserDesc = columns[2].InnerText.Trim();
                                user.UserId = null;  //使用しないので解析もしない
                                user.GroupId = null;  //使用しないので解析もしない
                                user.Password = null;  //使用しないので解析もしない
                                user.FullName = null;  //使用しないので解析もしない
                                ZalnetecInfo.UserList.UserList.Add(user);
                            }
                        }
                    }
                }
                // HDL-GTRの場合のみ、クォータ設定ページへの巡回リンクを設置する
                if (NasType == NASTYPE.HDL_GTR)
                {
                    // For the HDL_GTR value only, the user quota page is queued with the same
                    // query layout as the preset pages. It runs after every page queued before it,
                    // so UserList is complete by then.
                    string url = BaseUri.AbsoluteUri + @"gate/quota_user.cgi";
                    url += "?adminpasshtm=" + System.Web.HttpUtility.UrlEncode(AdminPassword) + "&";
                    url += "next=" + System.Web.HttpUtility.UrlEncode("/gate/quota_user.cgi");
                    crawllist.Add(url);
                    maxpagecount++;
                }
                return;
            }
            /************************
             * グループリスト  画面  ヘルパー
             ************************/
            if (urlpath.EndsWith("gate/group_list.cgi"))
            {
                ReportProgress(4);
                // Cleared because the group entries are rebuilt from the detail pages queued
                // below.
                ZalnetecInfo.GroupList.GroupList.Clear();
                // The first table holds the header and is skipped.
                bool isFirst = true;
                parseCollection = e.Doc.GetElementsByTagName("table");
                foreach (HtmlElement element in parseCollection)
                {
                    //ヘッダー飛ばす
                    if (isFirst)
                    {
                        isFirst = false;
                        continue;
                    }

                    //TBODYは使われていないことを確認
                    //パーサー記述の都合上tbody,thead境界判別が不能
                    //TABLE要素の直下にtrとして並んでいる想定でコーディング
                    //TABLE->TBODY->tr となっていた場合、TABLE->tr->td で取得できない
                    HtmlElementCollection rows = element.GetElementsByTagName("tr");
                    foreach (HtmlElement rowelement in rows)
                    {
                        HtmlElementCollection columns = rowelement.GetElementsByTagName("td");
                        // Only rows with exactly three cells are read, and the member-change link
                        // in their second cell is queued.
                        if (columns.Count == 3)
                        {
                            HtmlElementCollection links = columns[1].GetElementsByTagName("a");
                            foreach (HtmlElement linkelement in links)
                            {
                                if (linkelement.InnerText.Equals("登録ユーザ変更"))
                                {
                                    string linkstring = linkelement.GetAttribute("href");
                                    // Same rewrite as for share links but without token removal:
                                    // the wait-page prefix is dropped and each & becomes
                                    // ?adminpasshtm=<encoded password>&.
                                    linkstring = linkstring.Replace("/gate/wait_page.cgi?next=", "");
                                    linkstring = linkstring.Replace("&", "?adminpasshtm="+System.Web.HttpUtility.UrlEncode(AdminPassword)+"&");
                                    crawllist.Add(linkstring);
                                    maxpagecount++;
                                }
                            }
                        }
                    }
                }

                // HDL-GTRの場合のみ、クォータ設定ページへの巡回リンクを設置する
                if (NasType == NASTYPE.HDL_GTR)
                {
                    // Queued after the group detail links added above, so every group_gch page is
                    // parsed and GroupList is filled before quota_group.cgi matches names against
                    // it.
                    string url = BaseUri.AbsoluteUri + @"gate/quota_group.cgi";
                    url += "?adminpasshtm=" + System.Web.HttpUtility.UrlEncode(AdminPassword) + "&";
                    url += "next=" + System.Web.HttpUtility.UrlEncode("/gate/quota_group.cgi");
                    crawllist.Add(url);
                    maxpagecount++;
                }
                return;
            }

            /************************
             * グループ詳細  画面
             ************************/
            if (urlpath.EndsWith("gate/group_gch.cgi"))
            {
                // One group per detail page. GroupId is set to null and not parsed.
                CXmlGroup group = new CXmlGroup();
                ReportProgress(19);
                group.GroupId = null; //さくっと未使用
                parseCollection = e.Doc.GetElementsByTagName("table");
                foreach (HtmlElement element in parseCollection)
                {
                    //入れ子になった内部のテーブルはスルー
                    if (element.InnerHtml.Contains("<TABLE"))
                    {
                        continue;
                    }
                    //TBODYは使われていないことを確認
                    //パーサー記述の都合上tbody,thead境界判別が不能
                    //TABLE要素の直下にtrとして並んでいる想定でコーディング
                    //TABLE->TBODY->tr となっていた場合、TABLE->tr->td で取得できない
                    HtmlElementCollection rows = element.GetElementsByTagName("tr");
                    foreach (HtmlElement rowelement in rows)
                    {
                        HtmlElementCollection columns = rowelement.GetElementsByTagName("td");
                        if (columns.Count >= 2)
                        {
                            // タイトルバー判定用処理を追加
                            if (columns[0].InnerText.Contains("変更するグループ名"))
                            {
                                // The name is taken from the row labelled with the group-name
                                // text; if several rows match, the last one wins.
                                group.GroupName = columns[1].InnerText.Trim();
                            }
                        }
                    }
                }
                parseCollection = e.Doc.GetElementsByTagName("input");
                foreach (HtmlElement input in parseCollection)
                {
                    string name = input.GetAttribute("name");
                    string value = input.GetAttribute("value");
                    // Each checked usershtm checkbox adds its trimmed value as a member, and
                    // unchecked boxes add nothing.
                    if (name.Equals("usershtm"))
                    {
                        if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                        {
                            CXmlNameElement member = new CXmlNameElement();
                            member.Name = value.Trim();
                            group.UserList.UserList.Add(member);
                        }
                    }
                }
                // Added even when no name row was found.
                ZalnetecInfo.GroupList.GroupList.Add(group);
                return;
            }

            /************************
             * クォータユーザ  画面
             ************************/
            if (urlpath.EndsWith("gate/quota_user.cgi"))
            {
                ReportProgress(20);
                parseCollection = e.Doc.GetElementsByTagName("input");
                // Quota.Enabled is shared by both quota pages. When it is already true, the switch
                // is not read again and limits are collected directly; otherwise the checked
                // sw_quota radio decides it.
                if ( false == ZalnetecInfo.NetworkInfo.ShareService.Quota.Enabled )
                {
                    bool useQuota = false;
                    foreach (HtmlElement input in parseCollection)
                    {
                        string name = input.GetAttribute("name");
                        string value = input.GetAttribute("value");
                        if (name.Equals("sw_quota"))
                        {
                            if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                            {
                                // The checked sw_quota radio has the value 1 when quota is in use.
                                useQuota = value.Equals("1");
                                break;
                            }
                        }
                    }
                    // Written even when no checked radio was found, which leaves Enabled false.
                    ZalnetecInfo.NetworkInfo.ShareService.Quota.Enabled = useQuota;
                    
                    // クォータの使用が無効の場合、処理を抜ける
                    if (false == useQuota)
                    {
                        // With quota off, no limits are collected from this page.
                        return;
                    }
                }

                //クォータを設定しているユーザーをかき集める
                foreach (HtmlElement input in parseCollection)
                {
                    string name = input.GetAttribute("name");
                    string value = input.GetAttribute("value");
                    if (name.StartsWith("USER:"))
                    {
                        // Input names look like USER:name, and everything after the first colon is
                        // the user name. So USER:alice with value 500 sets alice's Quota.Limit to
                        // the text 500.
                        string username = name.Substring(name.IndexOf(':') + 1);
                        // 沼は問答無用で設定
                        if (username.Equals("nobody"))
                        {
                            // A new nobody entry is appended every time, whether or not an entry
                            // with that name already exists.
                            CXmlUser user = new CXmlUser(username);
                            user.Quota.Limit = value;
                            ZalnetecInfo.UserList.UserList.Add(user);
                        }
                        else
                        {
                            // 既存の登録ユーザーにパラメータを振る
                            foreach (CXmlUser user in ZalnetecInfo.UserList.UserList)
                            {
                                // Any other name updates the first matching user from the list
                                // page; names not on that list are ignored.
                                if (user.UserName.Equals(username))
                                {
                                    user.Quota.Limit = value;
                                    break;
                                }
                            }
                        }
                    }
                }                    
                return;
            }

            /************************
             * クォータグループ  画面
             ************************/
            if (urlpath.EndsWith("gate/quota_group.cgi"))
            {
                ReportProgress(20);
                parseCollection = e.Doc.GetElementsByTagName("input");
                // If quota_user.cgi already set Enabled to true during this crawl, the switch on
                // this page is not checked again.
                if (false == ZalnetecInfo.NetworkInfo.ShareService.Quota.Enabled)
                {
                    bool useQuota = false;
                    foreach (HtmlElement input in parseCollection)
                    {
                        string name = input.GetAttribute("name");
                        string value = input.GetAttribute("value");
                        if (name.Equals("sw_quota"))
                        {
                            if (System.Convert.ToBoolean(input.GetAttribute("checked")))
                            {
                                useQuota = value.Equals("1");
                                break;
                            }
                        }
                    }
                    ZalnetecInfo.NetworkInfo.ShareService.Quota.Enabled = useQuota;
                    // クォータの使用が無効の場合、処理を抜ける
                    if (false == useQuota)
                    {
                        return;
                    }
                }

                //クォータを設定しているグループを登録していく
                foreach (HtmlElement input in parseCollection)
                {
                    string name  = input.GetAttribute("name");
                    string value = input.GetAttribute("value");
                    if (name.StartsWith("GRP:"))
                    {

                        // The GRP: prefix is stripped the same way as USER:. Limits go only to
                        // groups built from the group detail pages, with no special name, and
                        // unmatched names are dropped.
                        string groupname = name.Substring(name.IndexOf(':') + 1);
                        foreach (CXmlGroup xmlgroup in ZalnetecInfo.GroupList.GroupList)
                        {
                            if (xmlgroup.GroupName.Equals(groupname))
                            {
                                xmlgroup.Quota.Limit = value;
                                break;
                            }
                        }
                    }
                }
                return;
            }
        }

        /// <summary>
        /// Highest phase number reported for each family. HDL_GT gives 19, whose last phase is the
        /// group detail page. HDL_GTR gives 20, whose quota pages report phase 20. Any other value
        /// gives 0.
        /// </summary>
        private int GetMaxPhaseNumber()
        {
            return NasType == NASTYPE.HDL_GT ? 19 : NasType == NASTYPE.HDL_GTR ? 20 : 0;
        }

        /// <summary>
        /// Does nothing unless a progress handler is set, so the counters also change only then.
        /// Phases below 5 map to a fixed percentage and use up one reserved page. Later phases
        /// share the remaining 92 percent in proportion to pages done.
        /// </summary>
        private void ReportProgress(int phase)
        {
            if (HandleProgress != null)
            {
                int percent = 0;

                //計算可能なフェーズ
                if (phase < 5)
                {
                    // Phase times 2 gives 2, 4, 6 and 8 for phases 1 to 4. Each such page also
                    // lowers maxpagecount, because it was counted when queued but never adds to
                    // pagecount.
                    percent = phase * PREDEFINE_PROGRESSTICK;
                    // 早い者勝ちで予約後を減算
                    maxpagecount--; 
                }
                else
                {
                    // まだ報告してないやつは割り込んで加算
                    pagecount++;
                    //予約後を足しておく
                    percent = 8;
                    // 進捗は残りの全部で計算
                    percent += pagecount * (100 - 8) / maxpagecount;
                    // Worked example: 17 presets give maxpagecount 17, minus 4 early pages gives
                    // 13 when no links were added. The first later page gives 8 + 1*92/13 = 8 + 7
                    // = 15, and the thirteenth gives 8 + 92 = 100. The cap holds the result at 100
                    // if pagecount ever exceeds maxpagecount.
                    if (percent > 100)
                    {
                        percent = 100;
                    }
                }
                // Passes the percentage together with the callback pointer and user data held by
                // the crawler.
                HandleProgress(percent, cbprogfuncptr, lpData);
            }
        }
    }
}
