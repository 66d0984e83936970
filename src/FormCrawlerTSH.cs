/*
 * Drives a hidden web browser through a device's web administration pages and copies the settings
 * found on each page into the CXmlZalnetec held by ZalnetecInfo. Showing the form starts a
 * navigation to the top page. After that, every DocumentCompleted runs CrawlData, which recognises
 * the page by element ids, reads its fields and clicks the next menu entry, so the crawl moves
 * forward by exactly one page per load. Share folders, groups and users are walked through
 * tmplist, a queue of names taken from each list page. Every way of ending enables timer1, whose
 * tick prunes and checks the data, calls HandleProgress and HandleFinish, and closes the form.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Diagnostics;
using System.Threading;
using System.ComponentModel;
using RestoreLib.Properties;
using RestoreLib.Xml;

/// <summary>
/// User-defined Namespace for RestoreLib usage.
/// </summary>
namespace RestoreLib
{
    public partial class FormCrawlerTSH : Form
    {
        /// <summary>
        /// Designer container that owns timer1; Dispose releases it together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Label lblStatus;
        private WebBrowser webBrowser1;
        /// <summary>
        /// Starts disabled and ticks every 500 ms once CrawlData enables it. Enabling it is how
        /// every ending path, whether success, cancel or error, hands control to timer1_Tick, which
        /// finishes the crawl outside the DocumentCompleted handler.
        /// </summary>
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// Disposes the designer container, and with it timer1, only on an explicit dispose, then
        /// lets the base Form release its controls and window handle.
        /// </summary>
        protected override void
        Dispose( bool disposing ){
            if( disposing && (components != null) ){
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds the controls. The browser is invisible and suppresses script error dialogs, the
        /// timer is set to 500 ms but left disabled, and the form has zero opacity, no control box
        /// and no taskbar entry. The crawl therefore runs inside a window the user never sees,
        /// while the form still supplies the message loop that the browser events need. Shown
        /// starts the crawl and DocumentCompleted drives it.
        /// </summary>
        private void
        InitializeComponent(){
            this.components       = new System.ComponentModel.Container();
            this.lblStatus        = new System.Windows.Forms.Label();
            this.webBrowser1      = new System.Windows.Forms.WebBrowser();
            this.timer1           = new System.Windows.Forms.Timer( this.components );
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize           = true;
            this.lblStatus.Location           = new System.Drawing.Point( 12, 42 );
            this.lblStatus.Name               = "lblStatus";
            this.lblStatus.Size               = new System.Drawing.Size( 118, 12 );
            this.lblStatus.TabIndex           = 0;
            this.lblStatus.Text               = "ホストに接続しています...";
            // 
            // webBrowser1
            // 
            this.webBrowser1.Location         = new System.Drawing.Point( 12, 57 );
            this.webBrowser1.MinimumSize      = new System.Drawing.Size( 20, 20 );
            this.webBrowser1.Name             = "webBrowser1";
            this.webBrowser1.ScriptErrorsSuppressed = true;
            this.webBrowser1.Size             = new System.Drawing.Size( 268, 54 );
            this.webBrowser1.TabIndex         = 1;
            this.webBrowser1.Visible          = false;
            this.webBrowser1.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler( this.webBrowser1_DocumentCompleted );
            // 
            // timer1
            // 
            this.timer1.Interval              = 500;
            this.timer1.Tick                 += new System.EventHandler( this.timer1_Tick );
            // 
            // FormCrawlerTSH
            // 
            this.AutoScaleDimensions          = new System.Drawing.SizeF( 6F, 12F );
            this.AutoScaleMode                = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize                   = new System.Drawing.Size( 294, 125 );
            this.ControlBox                   = false;
            this.Controls.Add( this.webBrowser1 );
            this.Controls.Add( this.lblStatus );
            this.FormBorderStyle              = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MinimumSize                  = new System.Drawing.Size( 300, 100 );
            this.Name                         = "FormCrawlerTSH";
            this.Opacity                      = 0D;
            this.ShowIcon                     = false;
            this.ShowInTaskbar                = false;
            this.StartPosition                = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text                         = "データインポート - TS-HTGL/R5";
            this.Shown                       += new System.EventHandler( this.FormCrawlerTSH_Shown );
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        /// <summary>
        /// Progress callback. It receives a percentage from 0 to 100 together with cbprogfuncptr
        /// and lpData, both taken from this form's fields as they are.
        /// </summary>
        public CrawlProgress               HandleProgress;
        /// <summary>
        /// Finish callback. timer1_Tick calls it with resultcode, ZalnetecInfo, cbfuncptr and
        /// lpData after the collected data has been pruned and checked.
        /// </summary>
        public CrawlFinish                 HandleFinish;
        public IntPtr                      cbfuncptr     = IntPtr.Zero;
        public IntPtr                      cbprogfuncptr = IntPtr.Zero;
        /// <summary>
        /// Passed as the last argument to both callbacks; nothing else in this form reads it.
        /// </summary>
        public IntPtr                      lpData        = IntPtr.Zero;
        /// <summary>
        /// Optional wait handle, checked at the start of every page load. When WaitForSingleObject
        /// reports it signaled, the crawl stops with ERR_USERCANCELED. A zero handle skips the
        /// check entirely.
        /// </summary>
        public IntPtr                      hCancel       = IntPtr.Zero;
        
        /// <summary>
        /// Result code passed to HandleFinish. It starts at 0 and stays 0 on the success paths,
        /// which set only Success. timer1_Tick runs its data checks only while it is still 0, so a
        /// page step that has already failed keeps its own code.
        /// </summary>
        private int                        resultcode;
        /// <summary>
        /// pagecount counts the detail pages read in the current list section and maxpagecount
        /// holds that section's list length. ReportProgress divides the first by the second. Both
        /// are reset when a section's list page is parsed for the first time.
        /// </summary>
        private int                        pagecount;
        private int                        maxpagecount;
        /// <summary>
        /// Numbers of names found on the share, user and group list pages. timer1_Tick compares
        /// them with the number of entries actually collected, so a detail page that was skipped
        /// shows up as ERR_INVALIDDATA.
        /// </summary>
        private int                        maxsharecount;
        private int                        maxusercount;
        private int                        maxgroupcount;
        /// <summary>
        /// Root address of the device's admin interface. Shown appends the top page path to it.
        /// </summary>
        private Uri                        baseUri;
        /// <summary>
        /// Set on every top page visit, so that a login form seen after the first successful login
        /// is treated as a lost session.
        /// </summary>
        private bool                       login;
        private string                     adminName;
        private string                     adminPassword;
        private CXmlZalnetec                zalnetecInfo;
        private bool                       success;
        /// <summary>
        /// Queue of names still to visit in the current list section. Null means the section's list
        /// page has not been parsed yet. An empty list means every entry is done, and the list is
        /// then set back to null so the next section starts fresh. Its front entry is removed only
        /// after its detail page has been read.
        /// </summary>
        private List<String>               tmplist;
        private List <CNavigateData>       navigatequeue;
        /// <summary>
        /// True while a lost session is being re-established. It makes the next top page resume at
        /// m_emenu instead of starting the crawl over.
        /// </summary>
        private bool                       m_relogin;
        /// <summary>
        /// Number of login forms seen in a row during a re-login; reaching the top page resets it
        /// to 0.
        /// </summary>
        private int                        m_relogcount;
        /// <summary>
        /// The menu entry clicked most recently. After a re-login its Id is used to find the
        /// matching entry in the newly loaded page, and clicking that entry resumes the crawl.
        /// </summary>
        private HtmlElement                m_emenu;
        /// <summary>
        /// With a value of 5, login forms one through five after a lost session are retried, and
        /// the sixth in a row ends the crawl with ERR_INVALIDPAGE.
        /// </summary>
        private static int                 MAXRELOGCOUNT = 5;
        /// <summary>
        /// Accepted firmware versions parsed from VersionList. Null disables the check on the top
        /// page.
        /// </summary>
        private String[]                   m_VersionList = null;
        /// <summary>
        /// Split character for VersionList; entries are separated by commas.
        /// </summary>
        private char []                    separater = new char[] { ',' };

        /// <summary>
        /// Builds the controls and an empty result object, and starts with no login recorded.
        /// Nothing is fetched until the form is shown with BaseUri set.
        /// </summary>
        public FormCrawlerTSH()
            :base()
        {
            InitializeComponent();
            login = false;
            try {
                zalnetecInfo = new CXmlZalnetec();
                navigatequeue = new List<CNavigateData>();
            }catch(Exception  ){}
        }

        /// <summary>
        /// Handles one finished page load. It checks for a cancel and for the elements every admin
        /// page carries, then picks a branch by which section div is present, reads that page's
        /// fields, and clicks the next menu entry or list item before returning at once. The next
        /// DocumentCompleted then calls it again. A branch that ends the crawl instead sets
        /// resultcode and Success and enables timer1. The order of pages follows from which menu id
        /// each branch clicks.
        /// </summary>
        private void
        CrawlData( String targeturl ){
            //Stop it if canceld.
            if( hCancel != IntPtr.Zero && 
                       CRestoreLib.WaitForSingleObject( hCancel, CRestoreLib.WAITFORSINGLEOBJECT_TIMEOUT ) == CRestoreLib.WAIT_OBJECT_0 ){
                // A cancel ends the crawl like a normal finish: Success is true, while resultcode
                // carries the cancel code on to HandleFinish.
                resultcode = CRestoreLib.ERR_USERCANCELED;
                Success    = true;
                timer1.Enabled = true;
                return;
            }
            
            // Every admin page must have divMain, a title containing the expected model string,
            // and divMenu. A page missing any of them ends the crawl with ERR_INVALIDPAGE before
            // any branch runs.
            HtmlElement reslt = webBrowser1.Document.GetElementById( "divMain" );
            if( reslt == null ){
                resultcode = CRestoreLib.ERR_INVALIDPAGE;
                Success    = false;
                timer1.Enabled = true;
                return;
            }
            if( webBrowser1.DocumentTitle.Contains("TS-HTGL/R5") == false ){
                resultcode = CRestoreLib.ERR_INVALIDPAGE;
                Success    = false;
                timer1.Enabled = true;
                return;
            }
            
            // A failed login shows a fixed message in divMessageItem. The text must match exactly;
            // it is copied to lblStatus before the crawl ends with ERR_LOGIN.
            HtmlElement err = reslt.Document.GetElementById( "divMessageItem" );
            if( err != null && err.InnerText != null && 
                err.InnerText.Equals("「ユーザ名」または「パスワード」が間違っています。") ){
                lblStatus.Text = err.InnerText;
                resultcode     = CRestoreLib.ERR_LOGIN;
                Success        = false;
                timer1.Enabled = true;
                return;
            }

            HtmlElement menu = webBrowser1.Document.GetElementById( "divMenu" );
            if( menu == null ){
                resultcode = CRestoreLib.ERR_INVALIDPAGE;
                Success    = false;
                timer1.Enabled = true;
                return;
            }

            // The login form can show up again mid-crawl after the session has ended. login being
            // true tells a re-login apart from the first one, and m_relogin a login form that
            // comes back while a re-login is still under way. m_relogin makes the top page resume
            // at the last menu entry instead of starting over.
            if( reslt.Document.GetElementById( "divAuth" ) != null ){//ログイン.
                if ( login == true || m_relogin ) {//リロード時.

                    //再ログインが連続発生した場合はdivAuth以外のページを解析している、
                    //またはログインしたはずなのに、ログインファイルが表示されていることになるので、
                    //だめ。至急脱出すべし!!
                    login = false;
                    // Each login form met while login or m_relogin is set counts toward the limit.
                    // The first login form of a session never counts, because both flags are still
                    // false at that point.
                    m_relogin = true;
                    m_relogcount ++;
                    if ( m_relogcount > MAXRELOGCOUNT ){
                        resultcode = CRestoreLib.ERR_INVALIDPAGE;
                        Success = false;
                        timer1.Enabled = true;
                        return;
                    }
                }
                // Writes the stored credentials into the value attributes of the two fields and
                // clicks submit. The page that comes back arrives through the next
                // DocumentCompleted. A field that is not found keeps whatever the page already had
                // in it.
                lblStatus.Text = "ログインしています...";
                HtmlElement loginuser    = reslt.Document.GetElementById( "txtAuthLoginUser" );
                HtmlElement loginpassword= reslt.Document.GetElementById( "txtAuthLoginPassword" );
                HtmlElement loginsubmit  = reslt.Document.GetElementById( "btnAuthSubmit" );

                if( loginuser  != null ){
                    loginuser.SetAttribute( "value", AdminName );
                }
                if( loginpassword != null ){
                    loginpassword.SetAttribute( "value", AdminPassword );
                }
                if( loginsubmit != null ){
                    loginsubmit.InvokeMember( "click" );
                    return;
                }
            } else if( reslt.Document.GetElementById( "divTop" ) != null ){//トップ
                // From here on, any login form counts as a lost session.
                login = true;
                // After a re-login, the top page clicks the entry of its own menu that has the id
                // of m_emenu, the last menu entry used, so the crawl resumes where the session was
                // lost. tmplist is kept, so list walks continue with the same queue.
                if( m_relogin )
                {
                    m_relogin = false;
                    m_relogcount = 0;
                    if( m_emenu != null ){
                        // Finds the element with the same Id in the page just loaded; the
                        // reference from the earlier page is not clicked.
                        m_emenu = menu.Document.GetElementById( m_emenu.Id );
                    }
                    //本来はここにくることはない.
                    if( m_emenu != null ){
                        m_emenu.InvokeMember( "click" );
                        return;
                    } else {
                        resultcode = CRestoreLib.ERR_INVALIDPAGE;
                        Success = false;
                        timer1.Enabled = true;
                        return;
                    }
                }
                // Phase 1 reports 4 percent, since 1 * 20 / 5 = 4.
                ReportProgress( 1 );
                lblStatus.Text = "情報取得";

                HtmlElement topmodel = reslt.Document.GetElementById( "divTopModelname" );
                if( topmodel != null ){
                    String strModel = "";
                    // The loop keeps the text of the last div inside divTopModelname.
                    HtmlElementCollection listtags = topmodel.GetElementsByTagName( "div" );
                    foreach( HtmlElement listtag in listtags ){
                        strModel = listtag.InnerText;
                    }
                    // The text is split on single spaces and needs at least three parts. Part 0
                    // becomes ProductName and part 2 becomes FirmwareVersion, so the text "AB 12
                    // 1.05" gives product AB and firmware 1.05. With fewer parts, both fields are
                    // left as they were.
                    String[]  models = strModel.Split(new Char[]{' '});
                    if( models.Length>2 ){
                        ZalnetecInfo.DeviceInfo.ProductName     = models[0];
                        ZalnetecInfo.DeviceInfo.FirmwareVersion = models[2];

                        // An entry ending in "<=" is a lower bound. The text before "<=" is
                        // compared with the firmware through String.CompareTo and matches when it
                        // sorts at or before it, so "1.02<=" matches "1.05" but not "1.01". Any
                        // other entry must equal the firmware exactly. With no match, including an
                        // empty list, the crawl ends with ERR_UNSUPPORTEDFW.
                        if(m_VersionList != null){
                            Boolean matched = false;
                            for(int i=0;i<m_VersionList.Length;i++){
                                if(m_VersionList[i].EndsWith("<=")){
                                    if(m_VersionList[i].Substring(0,m_VersionList[i].Length-2).CompareTo(ZalnetecInfo.DeviceInfo.FirmwareVersion) > 0)
                                        continue;
                                    matched = true;
                                    break;
                                }else if(m_VersionList[i].Equals(ZalnetecInfo.DeviceInfo.FirmwareVersion)){
                                    matched = true;
                                    break;
                                }
                            }
                            if(matched == false){
                                resultcode = CRestoreLib.ERR_UNSUPPORTEDFW;
                                Success    = false;
                                timer1.Enabled = true;
                                return;
                            }
                        }
                    }
                }
                //基本設定へ.
                if( menu != null ){
                    // The entry is stored in m_emenu before it is clicked, so that a re-login can
                    // return to this step. Every later branch follows the same pattern.
                    m_emenu = menu.Document.GetElementById( "divMenuBasicTitle" );
                    if( m_emenu != null ){
                        m_emenu.InvokeMember( "click" );
                        return;
                    } else {
                        resultcode = CRestoreLib.ERR_INVALIDPAGE;
                        Success    = false;
                        timer1.Enabled = true;
                        return;
                    }
                }
            } else if( reslt.Document.GetElementById( "divBasic" ) != null ){ //基本.
                // Phase 2 reports 8 percent. The basic page supplies only the host name and the
                // host comment.
                ReportProgress( 2 );
                lblStatus.Text = "基本情報取得";
                HtmlElement henum = null;
                henum = reslt.Document.GetElementById( "txtBasicHostName" );
                if( henum != null ){
                    ZalnetecInfo.NetworkInfo.HostInfo.HostName        = henum.GetAttribute( "value" );
               }
                henum = reslt.Document.GetElementById( "txtBasicHostComment" );
                if( henum != null ){
                    ZalnetecInfo.NetworkInfo.HostInfo.HostDescription = henum.GetAttribute( "value" );
                }
                //ネットワーク設定へ.
                if( menu != null ){
                    //ネットワーク：IPアドレスやWGへ飛んでしまうので、
                    //とりあえずLinkにしておく.
                    m_emenu = menu.Document.GetElementById( "divMenuNetworkTitle" );
                    if( m_emenu != null ){
                        m_emenu.InvokeMember( "click" );
                        return;
                    } else {
                        resultcode = CRestoreLib.ERR_INVALIDPAGE;
                        Success    = false;
                        timer1.Enabled = true;
                        return;
                    }
                }
            } else if( reslt.Document.GetElementById( "divNetwork" ) != null ){ //ネットワーク情報.
                // Phase 3 reports 12 percent. The network section has two views: when divNetworkIp
                // is present the IP settings are read, and otherwise the workgroup view is read if
                // divNetworkWg exists.
                ReportProgress( 3 );
                lblStatus.Text = "ネットワーク情報取得";
                HtmlElement henum  = null,henum2 =null;
                henum  = reslt.Document.GetElementById( "divNetworkIp" );
                henum2 = reslt.Document.GetElementById( "divNetworkWg" );
                if( henum != null ){//IPアドレス設定.
                    // The checked attribute text is parsed with Convert.ToBoolean. DHCP on gives
                    // the IP setting type CURRENT, and off gives SETTING.
                    henum = reslt.Document.GetElementById( "rdoNetworkIpDhcpOn" );
                    if( henum != null ){
                        Boolean bChecked = Convert.ToBoolean( henum.GetAttribute( "checked" ) );
                        ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.UseDHCP = bChecked;
                        if( bChecked ){
                            ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.IpSetting.Type = "CURRENT";
                        } else {
                            ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.IpSetting.Type = "SETTING";
                        }
                    }
                    henum = reslt.Document.GetElementById( "txtNetworkIpAddress" );
                    if( henum != null ){
                        ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.IpSetting.IpAddress = henum.GetAttribute( "value" );
                    }
                    henum = reslt.Document.GetElementById( "txtNetworkIpSubnet" );
                    if( henum != null ){
                        // The mask is taken from the value of the first option whose selected
                        // attribute parses as true. With none selected, SubnetMask is left
                        // unchanged.
                        HtmlElementCollection listtags = henum.GetElementsByTagName( "option" );
                        foreach( HtmlElement listtag in listtags ){
                            if( Convert.ToBoolean( listtag.GetAttribute( "selected" ) ) == true ){
                                ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.IpSetting.SubnetMask = listtag.GetAttribute( "value" );
                                break;
                            }
                        }
                    }
                    henum = reslt.Document.GetElementById( "txtNetworkIpGateway" );
                    if( henum != null ){
                        ZalnetecInfo.NetworkInfo.TcpipInfo.CommonInfo.Gateway = henum.GetAttribute( "value" );
                    }
                    henum = reslt.Document.GetElementById( "txtNetworkIpDns1st" );
                    if( henum != null ){
                        ZalnetecInfo.NetworkInfo.TcpipInfo.CommonInfo.DNSServer = henum.GetAttribute( "value" );
                    }
                    henum = reslt.Document.GetElementById( "txtNetworkMtu" );
                    if( henum != null ){
                        HtmlElementCollection listtags = henum.GetElementsByTagName( "option" );
                        foreach( HtmlElement listtag in listtags ){
                            if( Convert.ToBoolean( listtag.GetAttribute( "selected" ) ) == true ){
                                try {
                                    // Maps the four selectable values to frame sizes, for example
                                    // 1518 to 1500 and 9694 to 9000. Any other number leaves
                                    // FrameSize as it was. Text that does not parse as UInt32
                                    // throws, and the exception is traced and skipped.
                                    UInt32 mtu = Convert.ToUInt32( listtag.GetAttribute( "value" ) );
                                    switch( mtu ){
                                        case 1518:
                                        ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.Frame.FrameSize    = 1500;
                                        break;
                                        case 4102:
                                        ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.Frame.FrameSize    = 4074;
                                        break;
                                        case 7422:
                                        ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.Frame.FrameSize    = 7154;
                                        break;
                                        case 9694:
                                        ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.Frame.FrameSize    = 9000;
                                        break;
                                    }
                                }catch( Exception ex ){
                                    System.Diagnostics.Trace.WriteLine( ex.StackTrace ); 
                                }
                            }
                        }
                    }
                    // Provisional value only: timer1_Tick overwrites it from UseDHCP, giving LAN
                    // when DHCP is on and CUSTOM when it is off.
                    ZalnetecInfo.NetworkInfo.TcpipInfo.CommonInfo.Type   = "LAN";
                    if( menu != null ){
                        m_emenu = menu.Document.GetElementById( "divMenuNetworkWg" );
                        if( m_emenu != null ){
                            m_emenu.InvokeMember( "click" );
                            return;
                        } else {
                            resultcode = CRestoreLib.ERR_INVALIDPAGE;
                            Success    = false;
                            timer1.Enabled = true;
                            return;
                        }
                    }
                } else if( henum2 != null ){//WG設定中.
                    //Tmp変数.
                    String strtemp      = "WG";
                    HtmlElement htemp   = null;
                    HtmlElement htemp2  = null;
                    
                    htemp = reslt.Document.GetElementById( "rdoNetworkWgTypeWg" );
                    if( ( htemp != null ) &&
                        ( Convert.ToBoolean( htemp.GetAttribute( "checked" ) ) == true ) ){
                        strtemp = "WG";
                    }
                    htemp = reslt.Document.GetElementById( "rdoNetworkWgTypeDomain" );
                    if( ( htemp != null ) &&
                        ( Convert.ToBoolean( htemp.GetAttribute( "checked" ) ) == true ) ){
                        strtemp = "NT";
                    }
                    htemp = reslt.Document.GetElementById( "rdoNetworkWgTypeAd" );
                    if( ( htemp != null ) &&
                        ( Convert.ToBoolean( htemp.GetAttribute( "checked" ) ) == true ) ){
                        strtemp = "AD";
                    }
                    ZalnetecInfo.NetworkInfo.MsNetwork.Method = strtemp;

                    if ( strtemp.Equals("WG") ) {
                        htemp = reslt.Document.GetElementById( "txtNetworkWgName" );
                        if( htemp != null ){
                            ZalnetecInfo.NetworkInfo.MsNetwork.Workgroup.WorkgroupName = htemp.GetAttribute( "value" );
                        }
                    } else if ( strtemp.Equals("NT") ) {
                        htemp = reslt.Document.GetElementById( "txtNetworkWgDomainName" );
                        if( htemp != null ){
                            ZalnetecInfo.NetworkInfo.MsNetwork.NTDomain.DomainName = htemp.GetAttribute( "value" );
                        }
                        htemp = reslt.Document.GetElementById( "txtNetworkWgDomainController" );
                        if( htemp != null ){
                            ZalnetecInfo.NetworkInfo.MsNetwork.NTDomain.DomainController = htemp.GetAttribute( "value" );
                        }
                    } else if ( strtemp.Equals("AD") ) {
                        htemp = reslt.Document.GetElementById( "txtNetworkWgAdDomainNameNetbios" );
                        if( htemp != null ){
                            ZalnetecInfo.NetworkInfo.MsNetwork.ActiveDirectory.NetbiosName = htemp.GetAttribute( "value" );
                        }
                        htemp = reslt.Document.GetElementById( "txtNetworkWgAdDomainNameDns" );
                        if( htemp != null ){
                            ZalnetecInfo.NetworkInfo.MsNetwork.ActiveDirectory.FullDns = htemp.GetAttribute( "value" );
                        }
                        htemp = reslt.Document.GetElementById( "txtNetworkWgAdController" );
                        if( htemp != null ){
                            ZalnetecInfo.NetworkInfo.MsNetwork.ActiveDirectory.DomainController = htemp.GetAttribute( "value" );
                        }
                        htemp = reslt.Document.GetElementById( "txtNetworkWgAdAdminUser" );
                        if( htemp != null ){
                            ZalnetecInfo.NetworkInfo.MsNetwork.ActiveDirectory.AdminName = htemp.GetAttribute( "value" );
                        }
                        htemp = reslt.Document.GetElementById( "txtNetworkWgAdAdminPass" );
                        if( htemp != null ){
                            ZalnetecInfo.NetworkInfo.MsNetwork.ActiveDirectory.AdminPassword = htemp.GetAttribute( "value" );
                        }
                    }
                    // The WINS server is read for every method.
                    htemp = reslt.Document.GetElementById( "txtNetworkWgWins" );
                    if( htemp != null ){
                        ZalnetecInfo.NetworkInfo.MsNetwork.WinsSrv = htemp.GetAttribute( "value" );
                    }
                    if( menu != null ){
                        m_emenu = menu.Document.GetElementById( "divMenuDiskTitle" );
                        if( m_emenu != null ){
                            m_emenu.InvokeMember( "click" );
                            return;
                        } else {
                            resultcode = CRestoreLib.ERR_INVALIDPAGE;
                            Success    = false;
                            timer1.Enabled = true;
                            return;
                        }
                    }
                }
            } else if( reslt.Document.GetElementById( "divInformation" ) != null ){//ディスク基本
                // Phase 4 reports 16 percent. This page only leads on to the disk array view.
                ReportProgress( 4 );
                lblStatus.Text = "ディスク情報取得";
                if( menu != null ){
                    m_emenu = menu.Document.GetElementById( "divMenuDiskArray" );
                    if( m_emenu != null ){
                        m_emenu.InvokeMember( "click" );
                        return;
                    } else {
                        resultcode = CRestoreLib.ERR_INVALIDPAGE;
                        Success    = false;
                        timer1.Enabled = true;
                        return;
                    }
                }
            } else if( reslt.Document.GetElementById( "divDisk" ) != null ){ //ディスク情報
                // Phase 5 reports 20 percent. The disk section has an array view, marked by
                // divDiskArray, and a USB view, marked by divDiskUsb.
                ReportProgress( 5 );
                lblStatus.Text = "ディスク情報取得";
                HtmlElement henum  = null,henum2 =null;
                henum = reslt.Document.GetElementById( "divDiskArray" );
                henum2 = reslt.Document.GetElementById( "divDiskUsb" );
                if( henum != null ){//ディスク情報.
                    //グローバルアレイ情報取得.
                    henum = reslt.Document.GetElementById( "divDiskArrayListArray1" );
                    if( henum != null ){
                        HtmlElementCollection listtags = henum.GetElementsByTagName( "div" );
                        foreach( HtmlElement listtag in listtags ){
                            if( listtag.OuterHtml.Contains( "set_cal4_2" ) ) {
                                ZalnetecInfo.StorageInfo.RaidType = listtag.InnerText;
                                break;
                            }
                        }
                    }
                    //RAIDスキャン情報取得.
                    Boolean raidscan = false;
                    // Reads whether the RAID scan radio is on; only then is the schedule area of
                    // the page inspected.
                    henum = reslt.Document.GetElementById( "rdoRaidScanON" );
                    if( henum != null ){
                        raidscan = Convert.ToBoolean( henum.GetAttribute("checked") );
                    }
                    if( raidscan == true ){
                        HtmlElement element = reslt.Document.GetElementById( "divDiskArrayMaintenanceItem" );
                        henum = element.Document.GetElementById( "rdoTypeWEEK" );
                        Boolean weekChecked = Convert.ToBoolean( henum.GetAttribute("checked") );
                        if( weekChecked == true ){
                            HtmlElementCollection tagtags = henum.Document.GetElementsByTagName( "select" );
                            foreach( HtmlElement tagtag in tagtags ){
                                if( tagtag.GetAttribute("name").Equals("txtNo") == true ){
                                    HtmlElementCollection listtags = tagtag.GetElementsByTagName( "options" );
                                    foreach( HtmlElement listtag in listtags ){
                                        if( Convert.ToBoolean( listtag.GetAttribute("selected") ) == true ){
                                            listtag.GetAttribute("value");
                                            break;
                                        }
                                    }
                                }else if( tagtag.GetAttribute("name").Equals("txtWeek") == true ){
                                    HtmlElementCollection listtags = tagtag.GetElementsByTagName( "options" );
                                    foreach( HtmlElement listtag in listtags ){
                                        if( Convert.ToBoolean( listtag.GetAttribute("selected") ) == true ){
                                            listtag.GetAttribute("value");
                                            break;
                                        }
                                    }
                                }else if( tagtag.GetAttribute("name").Equals("txtStartTime") == true ){
                                    HtmlElementCollection listtags = tagtag.GetElementsByTagName( "options" );
                                    foreach( HtmlElement listtag in listtags ){
                                        if( Convert.ToBoolean( listtag.GetAttribute("selected") ) == true ){
                                            listtag.GetAttribute("value");
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //USBHDD.
                    if( menu != null ){
                        // Moves on to the USB disk view; its page is then used only to move on to
                        // the share section.
                        m_emenu = menu.Document.GetElementById( "divMenuDiskUsb" );
                        if( m_emenu != null ){
                            m_emenu.InvokeMember( "click" );
                            return;
                        } else {
                            resultcode = CRestoreLib.ERR_INVALIDPAGE;
                            Success    = false;
                            timer1.Enabled = true;
                            return;
                        }
                    }
                } else if(( henum2 != null ) && (menu != null) ){//USBHDD情報.
                    m_emenu = menu.Document.GetElementById( "divMenuShareTitle" );
                    if( m_emenu != null ){
                        m_emenu.InvokeMember( "click" );
                        return;
                    } else {
                        resultcode = CRestoreLib.ERR_INVALIDPAGE;
                        Success    = false;
                        timer1.Enabled = true;
                        return;
                    }
                }
            } else if( reslt.Document.GetElementById( "divShare" ) != null ){//共有設定.
                // The share section has three views: the folder list or a folder's edit page, the
                // share service settings, and DFS.
                lblStatus.Text = "共有情報取得";
                HtmlElement henum  = null,henum2 =null,henum3=null;
                henum  = reslt.Document.GetElementById( "divShareFolder" );
                henum2 = reslt.Document.GetElementById( "divShareService" );
                henum3 = reslt.Document.GetElementById( "divShareDfs" );
                if( henum != null ){//共有フォルダ情報.
                    //共有フォルダNAMEリスト.
                    HtmlElement listtag = henum.Document.GetElementById( "divShareFolderListList" );
                    if( listtag != null ){
                        // Null tmplist means the list is parsed now. Each row of the list body
                        // whose Id starts with the row prefix adds the text of its third child as
                        // a folder name, and the counters grow with it. The folder menu is then
                        // clicked again, so the same list page reloads and the next call takes the
                        // else branch.
                        if (tmplist == null) {
                            maxsharecount = 0;
                            maxpagecount = 0;
                            pagecount = 0;
                            tmplist = new List<String> ();
                            //共有フォルダ数.
                            HtmlElement coltag = listtag.Document.GetElementById( "divShareFolerListListShareBody" );
                            if( coltag != null ){
                                HtmlElementCollection listtags = coltag.Children;
                                foreach( HtmlElement hec in listtags ){
                                    if ( ( hec.Id != null ) && ( hec.Id.StartsWith("divShareFolerListListShare") == true ) ) {
                                        //共有フォルダ名.
                                        tmplist.Add( hec.Children[2].InnerText );
                                        maxsharecount ++;
                                        maxpagecount ++;
                                    }
                                }
                            }
                            if( menu != null ){
                                m_emenu = menu.Document.GetElementById( "divMenuShareFolder" );
                                if( m_emenu != null ){
                                    m_emenu.InvokeMember( "click" );
                                    return;
                                } else {
                                    resultcode = CRestoreLib.ERR_INVALIDPAGE;
                                    Success    = false;
                                    timer1.Enabled = true;
                                    return;
                                }
                            }
                        } else {
                            //GET共有フォルダ情報.
                            if( tmplist.Count < 1 ){
                                //取得した共有フォルダ数が0は、想定外.
                                if( menu != null ){
                                    // All queued folders are done. tmplist is emptied and set to
                                    // null before moving on, so the group section starts a new
                                    // list. This path also runs when no folders were found.
                                    m_emenu = menu.Document.GetElementById( "divMenuShareService" );
                                    if( m_emenu != null ){
                                        tmplist.Clear();
                                        tmplist = null;
                                        m_emenu.InvokeMember( "click" );
                                        return;
                                    } else {
                                        resultcode = CRestoreLib.ERR_INVALIDPAGE;
                                        Success    = false;
                                        timer1.Enabled = true;
                                        return;
                                    }
                                }
                            } else {
                                //共有フォルダ情報取得.
                                String strshare = tmplist[0];
                                HtmlElement coltag = listtag.Document.GetElementById( "divShareFolerListListShareBody" );
                                if( coltag != null ){
                                    HtmlElementCollection listtags = coltag.Children;
                                    foreach( HtmlElement hec in listtags ){
                                        if ( ( hec.Id != null ) && 
                                            ( hec.Id.StartsWith("divShareFolerListListShare") == true ) &&
                                            ( strshare.Equals( hec.Children[2].InnerText ) == true ) ) {
                                            hec.Children[2].InvokeMember( "click" );
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    } else {
                        //共有フォルダ情報.
                        ReportProgress( 6 );
                        // Folder edit view. One folder record is built from the page and added to
                        // ShareInfo.
                        CXmlShareFolder xmlfolder = new CXmlShareFolder();
                        HtmlElement htemp = reslt.Document.GetElementById( "divShareFolderEditName" );
                        if( htemp != null ){
                            HtmlElementCollection stringtags = htemp.GetElementsByTagName( "input" );
                            foreach( HtmlElement stringtag in stringtags ){
                                if( stringtag.GetAttribute("name").Equals("txtShareFolderEditName") == true ){
                                    xmlfolder.FolderName  = stringtag.GetAttribute( "value" );
                                    // The share target is the resource prefix ShareTargetBase
                                    // followed by the folder name.
                                    xmlfolder.ShareTarget = Resources.ShareTargetBase + xmlfolder.FolderName;
                                }
                            }
                        }
                        htemp = reslt.Document.GetElementById( "txtShareFolderEditComment" );
                        if( htemp != null ){
                            xmlfolder.FolderDescription = htemp.GetAttribute("value");
                        }
                        htemp = reslt.Document.GetElementById( "divShareFolderEditDisk" );
                        htemp = reslt.Document.GetElementById( "chkShareFolderEditServiceSmb" );
                        if( htemp != null ){
                            // Each service checkbox maps to the matching Enabled flag. A checkbox
                            // that is not found leaves that flag at the record's default.
                            xmlfolder.ShareService.MsShare.Enabled = Convert.ToBoolean(htemp.GetAttribute("checked"));
                        }
                        htemp = reslt.Document.GetElementById( "chkShareFolderEditServiceAfp" );
                        if( htemp != null ){
                            xmlfolder.ShareService.AppleShare.Enabled = Convert.ToBoolean(htemp.GetAttribute("checked"));
                        }
                        htemp = reslt.Document.GetElementById( "chkShareFolderEditServiceFtp" );
                        if( htemp != null ){
                            xmlfolder.ShareService.FTPShare.Enabled = Convert.ToBoolean(htemp.GetAttribute("checked"));
                        }
                        htemp = reslt.Document.GetElementById( "chkShareFolderEditServiceBackup" );
                        if( htemp != null ){
                            xmlfolder.Permission.AllowBackup.Enabled = Convert.ToBoolean(htemp.GetAttribute("checked"));
                        }
                        htemp = reslt.Document.GetElementById( "rdoShareFolderEditReadOnlyOn" );
                        if( htemp != null ){
                            xmlfolder.Permission.ReadOnly.Enabled = Convert.ToBoolean(htemp.GetAttribute("checked"));
                        }
                        htemp = reslt.Document.GetElementById( "chkShareFolderEditVisible" );
                        if( htemp != null ){
                            xmlfolder.ShareService.MsShare.Hidden.Enabled = Convert.ToBoolean(htemp.GetAttribute("checked"));
                        }
                        htemp = reslt.Document.GetElementById( "rdoShareFolderEditTrashBoxOn" );
                        if( htemp != null ){
                            xmlfolder.ShareService.MsShare.Trash.Enabled = Convert.ToBoolean(htemp.GetAttribute("checked"));
                        }
                        htemp = reslt.Document.GetElementById("txtShareFolderEditBackupPassword");
                        if( htemp != null ){
                            xmlfolder.Permission.AllowBackup.Pasword = htemp.GetAttribute("value");
                        }
                        htemp = reslt.Document.GetElementById( "rdoShareFolderAccessSetupOn" );
                        if( htemp != null ){
                            xmlfolder.Permission.DetailPermission.Enabled = Convert.ToBoolean( htemp.GetAttribute("checked") );
                        }
                        //アクセス制限.
                        HtmlElement hgwrite = reslt.Document.GetElementById( "txtShareFolderAccessListGroupWrite" );
                        // Each of the four access lists adds the text of every option except the
                        // divider, which is twelve dashes, as one name element for read-write or
                        // read-only groups and users.
                        if( hgwrite != null ) {
                            HtmlElementCollection entries = hgwrite.GetElementsByTagName( "option" );
                            foreach( HtmlElement entry in entries ) {
                                String item = entry.InnerText;
                                if( item.Equals( "------------" ) != true ) {
                                    xmlfolder.Permission.DetailPermission.ReadwriteMember.GroupList.GroupList.Add( new CXmlNameElement( item ) );
                                }
                            }
                        }
                        HtmlElement hgread = reslt.Document.GetElementById( "txtShareFolderAccessListGroupRead" );
                        if( hgread != null ) {
                            HtmlElementCollection entries = hgread.GetElementsByTagName( "option" );
                            foreach( HtmlElement entry in entries ) {
                                String item = entry.InnerText;
                                if( item.Equals( "------------" ) != true ) {
                                    xmlfolder.Permission.DetailPermission.ReadonlyMember.GroupList.GroupList.Add( new CXmlNameElement( item ) );
                                }
                            }
                        }
                        HtmlElement huwrite = reslt.Document.GetElementById( "txtShareFolderAccessListUserWrite" );
                        if( huwrite != null ) {
                            HtmlElementCollection entries = huwrite.GetElementsByTagName( "option" );
                            foreach( HtmlElement entry in entries ) {
                                String item = entry.InnerText;
                                if( item.Equals( "------------" ) != true ) {
                                    xmlfolder.Permission.DetailPermission.ReadwriteMember.UserList.UserList.Add( new CXmlNameElement( item ) );
                                }
                            }
                        }
                        HtmlElement huread = reslt.Document.GetElementById( "txtShareFolderAccessListUserRead" );
                        if( huread != null ) {
                            HtmlElementCollection entries = huread.GetElementsByTagName( "option" );
                            foreach( HtmlElement entry in entries ) {
                                String item = entry.InnerText;
                                if( item.Equals( "------------" ) != true ) {
                                    xmlfolder.Permission.DetailPermission.ReadonlyMember.UserList.UserList.Add( new CXmlNameElement( item ) );
                                }
                            }
                        }
                        // Only edit pages that are actually reached add a folder, which is what
                        // the maxsharecount check in timer1_Tick relies on.
                        ZalnetecInfo.ShareInfo.FolderList.Add( xmlfolder );

                        if( menu != null ){
                            m_emenu = menu.Document.GetElementById( "divMenuShareFolder" );
                            if( m_emenu != null ){
                                // The folder just read is removed from the queue before returning
                                // to the list, so the next visit opens the following name. With
                                // three folders, the list page is seen four more times after its
                                // first parse.
                                tmplist.RemoveAt(0);
                                m_emenu.InvokeMember( "click" );
                                return;
                            } else {
                                resultcode = CRestoreLib.ERR_INVALIDPAGE;
                                Success    = false;
                                timer1.Enabled = true;
                                return;
                            }
                        }                        
                    }
                } else if( henum2 != null ){//共有サービス情報.
                    // The Windows share service is recorded as enabled without reading the page.
                    // The AFP and FTP flags come from their radios.
                    ZalnetecInfo.NetworkInfo.ShareService.MsShare.Enabled = true;
                    henum = reslt.Document.GetElementById( "rdoShareServiceAfpOn" );
                    if( henum != null ){
                        ZalnetecInfo.NetworkInfo.ShareService.AppleShare.Enabled = Convert.ToBoolean( henum.GetAttribute("checked") );
                    }
                    henum = reslt.Document.GetElementById( "rdoShareServiceFtpOn" );
                    if( henum != null ){
                        ZalnetecInfo.NetworkInfo.ShareService.FtpShare.Enabled = Convert.ToBoolean( henum.GetAttribute("checked") );
                    }
                    if( menu != null ){
                        m_emenu = menu.Document.GetElementById( "divMenuShareDfs" );
                        if( m_emenu != null ){
                            m_emenu.InvokeMember( "click" );
                            return;
                        } else {
                            resultcode = CRestoreLib.ERR_INVALIDPAGE;
                            Success    = false;
                            timer1.Enabled = true;
                            return;
                        }
                    }
                } else if( ( henum3 != null ) && ( menu != null ) ){//DFS情報.
                    m_emenu = menu.Document.GetElementById( "divMenuGroupTitle" );
                    if( m_emenu != null ){
                        m_emenu.InvokeMember( "click" );
                        return;
                    } else {
                        resultcode = CRestoreLib.ERR_INVALIDPAGE;
                        Success    = false;
                        timer1.Enabled = true;
                        return;
                    }
                }
            } else if( reslt.Document.GetElementById( "divGroup" ) != null ){//グループ.
                // The group section shows either the group list or a single group's edit view.
                lblStatus.Text = "グループ情報取得";
                HtmlElement henum  = null,henum2 =null;
                henum  = reslt.Document.GetElementById( "divGroupList" );
                henum2 = reslt.Document.GetElementById( "divGroupEdit" );
                if( henum != null ){//グループ一覧.
                    // The first parse takes the text of each row's second child as the group name,
                    // leaving out admin, guest and hdusers. Only the remaining names are queued
                    // and counted in maxgroupcount.
                    if ( tmplist == null ) {
                        maxgroupcount = 0;
                        maxpagecount = 0;
                        pagecount = 0;
                        //リスト取得.
                        tmplist = new List<String> ();
                        //グループ数.
                        HtmlElement listtag = henum.Document.GetElementById( "divGroupListItem" );
                        if( listtag != null ){
                            HtmlElementCollection listtags = listtag.Children;
                            foreach( HtmlElement hec in listtags ){
                                if( ( hec.Id != null ) &&
                                    ( hec.Id.StartsWith("divGroupListListGroup") == true) ){
                                    //グループ名取得.
                                    String strgroupname = hec.Children[1].InnerText; 
                                    if ( ( strgroupname.Equals("admin") == false ) &&
                                        ( strgroupname.Equals("guest") == false ) &&
                                        ( strgroupname.Equals("hdusers") == false ) ) {
                                        tmplist.Add( strgroupname );
                                        maxgroupcount ++;
                                        maxpagecount ++;
                                    }
                                }
                            }
                        }
                        // Clicks the group menu again, so the list reloads and takes the queue
                        // branch.
                        if( menu != null ){
                            m_emenu = menu.Document.GetElementById( "divMenuGroupTitle" );
                            if( m_emenu != null ){
                                m_emenu.InvokeMember( "click" );
                                return;
                            } else {
                                resultcode = CRestoreLib.ERR_INVALIDPAGE;
                                Success    = false;
                                timer1.Enabled = true;
                                return;
                            }
                        }
                    } else {
                        // Every group is done. The queue is reset to null and the crawl moves on
                        // to the user section.
                        if( tmplist.Count < 1 ){
                            if( menu != null ){
                                m_emenu = menu.Document.GetElementById( "divMenuUserTitle" );
                                if( m_emenu != null ){
                                    tmplist.Clear();
                                    tmplist = null;
                                    m_emenu.InvokeMember( "click" );
                                    return;
                                } else {
                                    resultcode = CRestoreLib.ERR_INVALIDPAGE;
                                    Success    = false;
                                    timer1.Enabled = true;
                                    return;
                                }
                            }
                        } else {
                            // Opens the first queued group by clicking the name cell whose text
                            // matches it exactly.
                            String strgroup = tmplist[0];
                            HtmlElement listtag = henum.Document.GetElementById( "divGroupListItem" );
                            if( listtag != null ){
                                HtmlElementCollection listtags = listtag.Children;
                                foreach( HtmlElement hec in listtags ){
                                    if( ( hec.Id != null ) &&
                                        ( hec.Id.StartsWith("divGroupListListGroup") == true ) &&
                                        ( strgroup.Equals(hec.Children[1].InnerText) == true ) ) {

                                        hec.Children[1].InvokeMember( "click" );
                                        break;
                                    }
                                }
                           }
                        }
                    }
                } else {//グループ情報.
                    // Phase 7 maps the groups read so far into the range from 45 to 70 percent.
                    // The group record is built with a null GroupId.
                    ReportProgress( 7 );
                    CXmlGroup xmlgroup = new CXmlGroup();
                    xmlgroup.GroupId = null;
                    HtmlElement htemp = null;
                    htemp = henum2.Document.GetElementById( "txtGroupEditName" );
                    if( htemp != null ){
                        xmlgroup.GroupName = htemp.GetAttribute( "value" );
                    }
                    htemp = henum2.Document.GetElementById( "divGroupEditUserListItem" );
                    if( htemp != null ){
                        HtmlElementCollection listtags = htemp.Children;
                        foreach( HtmlElement hec in listtags ){
                            if( ( hec.Id != null ) &&
                                ( hec.Id.StartsWith("divGroupEditUserListListUser") == true ) ) {
                                // Each member row's checkbox id is made by swapping the row
                                // prefix, so row "divGroupEditUserListListUser7" uses
                                // "chkGroupEditUserListListUser7". A user is added when the
                                // checked attribute, lowercased, equals "true", and the user name
                                // is taken from the row's second child.
                                String targetid = hec.Id.Replace( "divGroupEditUserListListUser", "chkGroupEditUserListListUser" );
                                HtmlElement userchk = hec.Document.GetElementById( targetid );
                                if( userchk != null ) {
                                    String strvalue = userchk.GetAttribute( "checked" );
                                    if( strvalue.ToLower().Equals("true") == true ) {
                                        String strusername = hec.Children[1].InnerText;
                                        xmlgroup.UserList.UserList.Add( new CXmlNameElement( strusername ) ); 
                                    }
                                }
                            }
                        }
                    }
                    ZalnetecInfo.GroupList.GroupList.Add( xmlgroup );
                    if( menu != null ){
                        m_emenu = menu.Document.GetElementById( "divMenuGroupTitle" );
                        if( m_emenu != null ){
                            // Dequeues the group just read, then returns to the list for the next
                            // one.
                            tmplist.RemoveAt(0);
                            m_emenu.InvokeMember( "click" );
                            return;
                        } else {
                            resultcode = CRestoreLib.ERR_INVALIDPAGE;
                            Success    = false;
                            timer1.Enabled = true;
                            return;
                        }
                    }
                }
            } else if( reslt.Document.GetElementById( "divUser" ) != null ){//ユーザ.
                lblStatus.Text = "ユーザー情報取得";
                HtmlElement henum  = null,henum2 =null;
                henum  = reslt.Document.GetElementById( "divUserList" );
                henum2 = reslt.Document.GetElementById( "divUserEdit" );
                if( henum != null ){//ユーザー一覧.
                    // The first parse of the user list queues every user name except guest, taken
                    // from each row's second child, and counts them in maxusercount.
                    if (tmplist == null ) {
                        maxusercount = 0;
                        maxpagecount = 0;
                        pagecount = 0;
                        //リスト取得.
                        tmplist = new List<String> ();
                        //ユーザー数.
                        HtmlElement listtag = henum.Document.GetElementById( "divUserListItem" );
                        if( listtag != null ){
                            HtmlElementCollection listtags = listtag.Children;
                            foreach( HtmlElement hec in listtags ){
                                if( ( hec.Id != null ) &&
                                    ( hec.Id.StartsWith("divUserListListUser") == true) ){
                                    //ユーザ名取得.
                                    String strusername = hec.Children[1].InnerText; 
                                    if ( strusername.Equals("guest") == false ) { 
                                        tmplist.Add( strusername );
                                        maxusercount ++;
                                        maxpagecount ++;
                                    }
                                }
                            }
                        }
                        if( menu != null ){
                            m_emenu = menu.Document.GetElementById( "divMenuUserTitle" );
                            if( m_emenu != null ){
                                m_emenu.InvokeMember( "click" );
                                return;
                            } else {
                                resultcode = CRestoreLib.ERR_INVALIDPAGE;
                                Success    = false;
                                timer1.Enabled = true;
                                return;
                            }
                        }
                    } else {
                        // Every user is done. The queue is reset and the crawl moves on to the
                        // backup section.
                        if( tmplist.Count < 1 ){
                            if( menu != null ){
                                m_emenu = menu.Document.GetElementById( "divMenuBackupTitle" );
                                if( m_emenu != null ){
                                    tmplist.Clear();
                                    tmplist = null;
                                    m_emenu.InvokeMember( "click" );
                                    return;
                                } else {
                                    resultcode = CRestoreLib.ERR_INVALIDPAGE;
                                    Success    = false;
                                    timer1.Enabled = true;
                                    return;
                                }
                            }
                        } else {
                            // Opens the first queued user by clicking the name cell whose text
                            // matches it exactly.
                            String struser = tmplist[0];
                            HtmlElement listtag = henum.Document.GetElementById( "divUserListItem" );
                            if( listtag != null ){
                                HtmlElementCollection listtags = listtag.Children;
                                foreach( HtmlElement hec in listtags ){
                                    if( ( hec.Id != null ) &&
                                        ( hec.Id.StartsWith("divUserListListUser") == true ) &&
                                        ( struser.Equals(hec.Children[1].InnerText) == true ) ) {

                                        hec.Children[1].InvokeMember( "click" );
                                        break;
                                    }
                                }
                            }
                        }
                    }
                } else {//ユーザー情報.
                    // Phase 8 maps the users read so far into the range from 70 to 95 percent.
                    ReportProgress( 8 );
                    CXmlUser xmluser = new CXmlUser();
                    HtmlElement htemp = null;
                    htemp = henum2.Document.GetElementById( "txtUserEditName" );
                    if( htemp != null ){
                        xmluser.UserName = htemp.GetAttribute( "value" );
                    }
                    // The comment comes from the first input inside the edit area whose name is
                    // txtUserEditComment.
                    HtmlElementCollection entries = henum2.GetElementsByTagName( "input" );
                    if( entries != null ) {
                        foreach( HtmlElement entry in entries ) {
                            String item1 = entry.GetAttribute( "name" );
                            String item2 = entry.GetAttribute( "value" );
                            if( item1.Equals( "txtUserEditComment" ) == true )
                            {
                                xmluser.UserDesc = item2;
                                break;
                            }
                        }
                    }
                    // The password, ids, group and quota are set to null rather than read from the
                    // page.
                    xmluser.Password = null;
                    xmluser.UserId   = null;
                    xmluser.GroupId  = null;
                    xmluser.Quota    = null;
                    ZalnetecInfo.UserList.UserList.Add( xmluser );

                    if( menu != null ){
                        m_emenu = menu.Document.GetElementById( "divMenuUserTitle" );
                        if( m_emenu != null ){
                            // Dequeues the user just read before returning to the user list.
                            tmplist.RemoveAt(0);
                            m_emenu.InvokeMember( "click" );
                            return;
                        } else {
                            resultcode = CRestoreLib.ERR_INVALIDPAGE;
                            Success    = false;
                            timer1.Enabled = true;
                            return;
                        }
                    }
                }
            } else if( reslt.Document.GetElementById( "divBackup" ) != null ){ //バックアップ情報.
                // Phase 9 reports 97 percent, since (9 - 8) * 5 / 2 = 2 in integer arithmetic,
                // plus 95.
                ReportProgress( 9 );
                lblStatus.Text = "バックアップ情報取得";
                //アラームのため、HDMへ飛んでしまうのでディレクト遷移できないので、
                //Linkを使ってメンテナンスにいく.
                if( menu != null ){
                    m_emenu = menu.Document.GetElementById( "divMenuMaintenanceTitle" );
                    if( m_emenu != null ){
                        m_emenu.InvokeMember( "click" );
                        return;
                    } else {
                        resultcode = CRestoreLib.ERR_INVALIDPAGE;
                        Success    = false;
                        timer1.Enabled = true;
                        return;
                    }
                }
            } else if( reslt.Document.GetElementById( "divMaintenance" ) != null ){ //メンテナンス情報.
                // Phase 10 reports 100 percent. The maintenance section is walked as mail, UPS,
                // caution and LED, and each view is recognised by its own div.
                ReportProgress( 10 );
                lblStatus.Text = "メンテナンス情報取得";
                HtmlElement mailnode  = reslt.Document.GetElementById( "divMail" );
                HtmlElement upsnode   = reslt.Document.GetElementById( "divUps" );
                HtmlElement cautionnode   = reslt.Document.GetElementById( "divCaution" );
                HtmlElement leddnode  = reslt.Document.GetElementById( "divLed" );

                if( mailnode != null ){
                    HtmlElement henum = null;
                    henum = mailnode.Document.GetElementById( "rdoMailSetupOn" );
                    if( henum != null ){
                        ZalnetecInfo.SystemInfo.MailInfo.Enabled = Convert.ToBoolean( henum.GetAttribute("checked") );
                    }
                    henum = mailnode.Document.GetElementById( "txtMailServer" );
                    if( henum != null ){
                        ZalnetecInfo.SystemInfo.MailInfo.SMTPServer.SMTPServer = henum.GetAttribute( "value" );
                    }
                    henum = mailnode.Document.GetElementById( "txtMailPortNo" );
                    if( henum != null ){
                        try {
                            // A port that does not parse as UInt32 is traced and the port is left
                            // unchanged.
                            ZalnetecInfo.SystemInfo.MailInfo.SMTPServer.Port = Convert.ToUInt32( henum.GetAttribute( "value" ) );
                        }catch( Exception ex ){
                            System.Diagnostics.Trace.WriteLine( ex.StackTrace ); 
                        }
                    }
                    henum = mailnode.Document.GetElementById( "txtMailAuthType" );
                    if( henum != null ){
                        // For the selected option, PBS maps to POP, LOGIN stays LOGIN, and
                        // CRAM-MD5 becomes CRAMMD5. Any other value maps to NO.
                        HtmlElementCollection listtags = henum.GetElementsByTagName( "option" );
                        foreach( HtmlElement listtag in listtags ){
                            if( Convert.ToBoolean( listtag.GetAttribute("selected") ) == true ){
                                String strauth = listtag.GetAttribute("value");
                                if( strauth.Equals("PBS") == true ){
                                    ZalnetecInfo.SystemInfo.MailInfo.MailAuth.Type = "POP";
                                } else if( strauth.Equals("LOGIN") == true ){
                                    ZalnetecInfo.SystemInfo.MailInfo.MailAuth.Type = "LOGIN";
                                } else if( strauth.Equals("CRAM-MD5") == true ){
                                    ZalnetecInfo.SystemInfo.MailInfo.MailAuth.Type = "CRAMMD5";
                                } else {
                                    ZalnetecInfo.SystemInfo.MailInfo.MailAuth.Type = "NO";
                                }
                            }
                        }
                    }
                    henum = mailnode.Document.GetElementById( "txtMailPop3Server" );
                    if( henum != null ){
                        ZalnetecInfo.SystemInfo.MailInfo.MailAuth.POPServer = henum.GetAttribute( "value" );
                    }
                    henum = mailnode.Document.GetElementById( "txtMailLoginName" );
                    if( henum != null ){
                        ZalnetecInfo.SystemInfo.MailInfo.MailAuth.SendUser.UserName = henum.GetAttribute( "value" );
                    }
                    henum = mailnode.Document.GetElementById( "txtMailLoginPass" );
                    if( henum != null ){
                        ZalnetecInfo.SystemInfo.MailInfo.MailAuth.SendUser.Password = henum.GetAttribute( "value" );
                    }
                    // Reads the address fields numbered 1 to 5 and adds one mail target for each
                    // field that is not empty.
                    for( int i=0;i<5;i++ ){
                        henum = mailnode.Document.GetElementById( ( "txtMailAddress" + ( i + 1 ) ) );
                        if( henum != null ){
                            String strmail = henum.GetAttribute( "value" );
                            if( strmail.Length > 0 ){
                                CXmlMailto xmlmail = new CXmlMailto();
                                xmlmail.ToAddress = strmail;
                                ZalnetecInfo.SystemInfo.MailInfo.MailtoList.MailtoList.Add( xmlmail );
                            }
                        }
                    }
                    // The four notification checkboxes fill EventNotice, which timer1_Tick later
                    // sets to null along with MailInfo and UPSInfo.
                    henum = mailnode.Document.GetElementById( "chkMailNotifySystem" );
                    if( henum != null ){
                        ZalnetecInfo.SystemInfo.EventNotice.Syslog.Enabled = Convert.ToBoolean( henum.GetAttribute( "checked" ) );
                    }
                    henum = mailnode.Document.GetElementById( "chkMailNotifyDiskError" );
                    if( henum != null ){
                        ZalnetecInfo.SystemInfo.EventNotice.DiskError.Enabled = Convert.ToBoolean( henum.GetAttribute( "checked" ) );
                    }
                    henum = mailnode.Document.GetElementById( "chkMailNotifyFanError" );
                    if( henum != null ){
                        ZalnetecInfo.SystemInfo.EventNotice.Temparature.Enabled = Convert.ToBoolean( henum.GetAttribute( "checked" ) );
                    }
                    henum = mailnode.Document.GetElementById( "chkMailNotifyBackup" );
                    if( henum != null ){
                        ZalnetecInfo.SystemInfo.EventNotice.Backup.Enabled = Convert.ToBoolean( henum.GetAttribute( "checked" ) );
                    }
                    //UPSに.
                    if( menu != null ){
                        m_emenu = menu.Document.GetElementById( "divMenuMaintenanceUps" );
                        if( m_emenu != null ){
                            m_emenu.InvokeMember( "click" );
                            return;
                        } else {
                            resultcode = CRestoreLib.ERR_INVALIDPAGE;
                            Success    = false;
                            timer1.Enabled = true;
                            return;
                        }
                    }
                } else if( upsnode != null ){
                    HtmlElement henum = null;
                    henum = upsnode.Document.GetElementById( "rdoUpsSetupOn" );
                    if( henum != null ){
                        ZalnetecInfo.SystemInfo.UPSInfo.Warning.Enabled = Convert.ToBoolean( henum.GetAttribute("checked") );
                    }
                    // Only a selected value of "60" sets the shutdown time to 1 minute. Any other
                    // selection leaves UPSTime as it was.
                    henum = upsnode.Document.GetElementById( "txtUpsShutdownConditionTime" );
                    if( henum != null ){
                        HtmlElementCollection listtags = henum.GetElementsByTagName( "option" );
                        foreach( HtmlElement listtag in listtags ){
                            if( Convert.ToBoolean(listtag.GetAttribute("selected")) == true ){
                                if ( listtag.GetAttribute("value").Equals("60") == true ) {
                                    ZalnetecInfo.SystemInfo.UPSInfo.UPSTime.Minutes = 1;
                                }
                                break;
                            }
                        }
                    }
                    //Caution.
                    if( menu != null ){
                        m_emenu = menu.Document.GetElementById( "divMenuMaintenanceCaution" );
                        if( m_emenu != null ){
                            m_emenu.InvokeMember( "click" );
                            return;
                        } else {
                            resultcode = CRestoreLib.ERR_INVALIDPAGE;
                            Success    = false;
                            timer1.Enabled = true;
                            return;
                        }
                    }
                } else if( cautionnode != null ){
                    // The caution view is not read; it only leads on to the LED view.
                    if( menu != null ){
                        m_emenu = menu.Document.GetElementById( "divMenuMaintenanceLcdled" );
                        if( m_emenu != null ){
                            m_emenu.InvokeMember( "click" );
                            return;
                        } else {
                            resultcode = CRestoreLib.ERR_INVALIDPAGE;
                            Success    = false;
                            timer1.Enabled = true;
                            return;
                        }
                    }
                } else if( leddnode != null ){
                    HtmlElement henum = null;
                    // Radios 1 to 5 map to low, medium for 2 through 4, and high. If more than one
                    // is checked, the higher number wins.
                    for( int i=0;i<5;i++ ){
                        henum = leddnode.Document.GetElementById( ( "rdoLedBrightness" + ( i + 1 ) ) );
                        if( henum != null ){
                            if( Convert.ToBoolean( henum.GetAttribute("checked") ) == true ){
                                switch( i + 1 ){
                                    case 1:
                                    ZalnetecInfo.SystemInfo.LedType = "low";
                                    break;
                                    case 2:
                                    case 3:
                                    case 4:
                                    ZalnetecInfo.SystemInfo.LedType = "medium";
                                    break;
                                    case 5:
                                    ZalnetecInfo.SystemInfo.LedType = "high";
                                    break;
                                    default:
                                    break;
                                }
                            }
                        }
                    }
                    //ここまでで必要な設定は終了.
                    Success = true;
                    // The LED view is the last page read, so the crawl ends successfully here.
                    timer1.Enabled = true;
                    return;
                } else {
                    // A maintenance page showing none of the four views also ends the crawl as a
                    // success.
                    Success = true;
                    timer1.Enabled = true;
                    return;
                }
            } else {
                // A page that has divMain and divMenu but no known section ends the crawl with
                // ERR_INVALIDPAGE.
                resultcode = CRestoreLib.ERR_INVALIDPAGE;
                Success    = false;
                timer1.Enabled = true;
            }
        }
        
        /// <summary>
        /// Starts the crawl. Without a BaseUri no navigation starts, so neither CrawlData nor
        /// timer1 ever runs.
        /// </summary>
        private void
        FormCrawlerTSH_Shown( object sender, EventArgs e ){
            if( baseUri == null ){
                return;
            }
            webBrowser1.Navigate( baseUri.AbsoluteUri + "cgi-bin/top.cgi" );
        }

        /// <summary>
        /// Every completed document runs one step of the crawl.
        /// </summary>
        private void
        webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e){
            CrawlData( e.Url.AbsoluteUri );
        }

        /// <summary>
        /// Ends the crawl once CrawlData has enabled the timer. It prunes the collected data, masks
        /// it, checks it, reports and closes.
        /// </summary>
        private void
        timer1_Tick( object sender, EventArgs e ){
            // Waits for further ticks while the browser is still loading.
            if( webBrowser1.IsBusy ){
                return;
            }
            // Disabling the timer first means the rest runs only once. Stopping the browser keeps
            // any later navigation from calling CrawlData while the form is closing.
            timer1.Enabled = false;
            webBrowser1.Stop();
            
            // Active Directory admin credentials that were read from the page are removed before
            // the data leaves the form.
            if( ( ZalnetecInfo.NetworkInfo.MsNetwork.Method.Equals( "AD" ) == true ) &&
                ( ZalnetecInfo.NetworkInfo.MsNetwork.ActiveDirectory != null ) ) {
                ZalnetecInfo.NetworkInfo.MsNetwork.ActiveDirectory.AdminName     = null;
                ZalnetecInfo.NetworkInfo.MsNetwork.ActiveDirectory.AdminPassword = null;
            }
            // Drops the parts of the data that are not carried over: volume information, share
            // backup and quota, extended TCP/IP, Apple network, the FTP service, and most of the
            // system section.
            ZalnetecInfo.VolumeInfo   = null;
            if( ZalnetecInfo.NetworkInfo != null ){
                if( ZalnetecInfo.NetworkInfo.ShareService != null ){
                    ZalnetecInfo.NetworkInfo.ShareService.Backup  = null;
                    ZalnetecInfo.NetworkInfo.ShareService.Quota   = null;
                }
                if( ZalnetecInfo.NetworkInfo.TcpipInfo != null ){
                    ZalnetecInfo.NetworkInfo.TcpipInfo.ExtInfo = null;
                    // Overwrites the LAN type set during the crawl: DHCP on gives LAN and off
                    // gives CUSTOM.
                    if( ZalnetecInfo.NetworkInfo.TcpipInfo.LanInfo.UseDHCP == true ){
                        ZalnetecInfo.NetworkInfo.TcpipInfo.CommonInfo.Type = "LAN";
                    } else {
                        ZalnetecInfo.NetworkInfo.TcpipInfo.CommonInfo.Type = "CUSTOM"; 
                    }
                }
                ZalnetecInfo.NetworkInfo.AppleNetwork = null;
                ZalnetecInfo.NetworkInfo.FTPService   = null;
            }
            if( ZalnetecInfo.SystemInfo != null ){
                ZalnetecInfo.SystemInfo.EventNotice   = null;
                ZalnetecInfo.SystemInfo.EcoInfo       = null;
                ZalnetecInfo.SystemInfo.SwitchInfo    = null;
                ZalnetecInfo.SystemInfo.PowerSetting  = null;
                ZalnetecInfo.SystemInfo.MailInfo      = null;
                ZalnetecInfo.SystemInfo.UPSInfo       = null;
                ZalnetecInfo.SystemInfo.Report        = null;
            }

            //ここで、データをフィルタリングする.
            CRestoreLib.DoMask( ZalnetecInfo );

            // Runs only while no error is recorded. A missing or empty product name or firmware
            // version, or a collected count that differs from the list count, sets
            // ERR_INVALIDDATA. For example, 4 shares listed but 3 folder records read fails the
            // check.
            if( resultcode == 0 ){
                if( ZalnetecInfo.DeviceInfo.ProductName == null ){
                    resultcode = CRestoreLib.ERR_INVALIDDATA;
                } else if( ZalnetecInfo.DeviceInfo.ProductName.Length < 1 ){
                    resultcode = CRestoreLib.ERR_INVALIDDATA;
                }
                if( ZalnetecInfo.DeviceInfo.FirmwareVersion == null ){
                    resultcode = CRestoreLib.ERR_INVALIDDATA;
                } else if( ZalnetecInfo.DeviceInfo.FirmwareVersion.Length < 1 ){
                    resultcode = CRestoreLib.ERR_INVALIDDATA;
                }
                if( ZalnetecInfo.ShareInfo.FolderList.Count != maxsharecount ) {
                    resultcode = CRestoreLib.ERR_INVALIDDATA;
                }
                if( ZalnetecInfo.GroupList.GroupList.Count != maxgroupcount ){
                    resultcode = CRestoreLib.ERR_INVALIDDATA;
                }
                if( ZalnetecInfo.UserList.UserList.Count != maxusercount ){
                    resultcode = CRestoreLib.ERR_INVALIDDATA;
                }
            }
            // Progress is reported as 100 percent before the finish callback, whatever the result.
            // The form closes right after.
            if( HandleProgress != null ){
                HandleProgress( 100, cbprogfuncptr, lpData );
            }
            if( HandleFinish != null ){
                HandleFinish( resultcode, ZalnetecInfo, cbfuncptr, lpData );
            }
            this.Close();
        }

        /// <summary>
        /// Turns a page phase into a percentage. Phases 1 to 5 give phase * 4, so 20 at most.
        /// Phases 6, 7 and 8 spread each list over 25 points starting at 20, 45 and 70. Later
        /// phases give 97 and 100.
        /// </summary>
        private void ReportProgress( int phase ) {
            if( HandleProgress != null ){
                // Nothing is reported while m_relogin is set.
                if( m_relogin ){
                    return;
                }
                int progress = 0;
                // Integer arithmetic throughout. For example, the third of 4 shares gives 3 * 25 /
                // 4 = 18, plus 20, so 38. When maxpagecount is 0, progress stays 0 and 0 is
                // reported.
                if( phase < 6 ){
                    progress = ( phase * 20 ) / 5;
                }else if( phase == 6 ) {
                    //共有
                    if ( maxpagecount > 0 ) {
                        pagecount ++;
                        progress = ( pagecount * 25 ) / maxpagecount + 20;
                    }
                }else if( phase == 7 ) {
                    //グループ.
                    if ( maxpagecount > 0 ) {
                        pagecount ++;
                        progress = ( pagecount * 25 ) / maxpagecount + 45;
                    }
                }else if( phase == 8 ) {
                    //ユーザー.
                    if ( maxpagecount > 0 ) {
                        pagecount ++;
                        progress = ( pagecount * 25 ) / maxpagecount + 70;
                    }
                } else {
                    // Phase 9 gives 5 / 2 = 2 and so 97; phase 10 gives 10 / 2 = 5 and so 100.
                    progress = ( ( phase - 8 ) * 5 ) / 2 + 95;
                }
                // Caps the value so the callback never receives more than 100.
                if( progress > 100 ){
                    progress = 100;
                }
                HandleProgress( progress, cbprogfuncptr, lpData );
            }
        }

        /// <summary>
        /// Must be set before the form is shown. Its AbsoluteUri must end with a slash for the top
        /// page path to be appended correctly.
        /// </summary>
        public System.Uri BaseUri {
            get {
                 return( baseUri );
            }
            set {
                 baseUri = value;
            }
        }
        /// <summary>
        /// Written into the login form each time a login form appears, including during re-logins.
        /// </summary>
        public String AdminName {
            get {
                 return( adminName );
            }
            set {
                 adminName = value;
            }
        }
        /// <summary>
        /// Written into the login password field together with AdminName.
        /// </summary>
        public String AdminPassword {
            get {
                 return( adminPassword );
            }
            set {
                 adminPassword = value;
            }
        }
        /// <summary>
        /// The object the crawl writes into and that HandleFinish receives. The constructor creates
        /// an empty one.
        /// </summary>
        public CXmlZalnetec ZalnetecInfo {
            get {
                return( zalnetecInfo ); 
            }
            set {
                zalnetecInfo = value; 
            }
        }
        /// <summary>
        /// The getter joins the parsed entries with commas, and it returns an empty string when no
        /// list is set.
        /// </summary>
        public string VersionList {
            get {
                if(m_VersionList != null){
                    return String.Join(",",m_VersionList);
                }else{
                    return "";
                }
            }
            set {
                if(value != null){
                    // Empty entries are dropped, so "1.00,,1.05<=" becomes the two entries "1.00"
                    // and "1.05<=". An empty string gives an empty array, which matches no
                    // firmware. Null turns the check off.
                    m_VersionList = value.Split(separater,StringSplitOptions.RemoveEmptyEntries);
                }else{
                    m_VersionList = null;
                }
            }
        }
        /// <summary>
        /// True on the success and cancel endings and false on the error endings. Callers read
        /// resultcode through HandleFinish for the exact outcome.
        /// </summary>
        public Boolean Success {
            get {
                return( success ); 
            }
            set {
                success = value; 
            }
        }
    }
}
