/*
 * Runs Crawl.Run against a local Appliance on a free port and checks the model it reads back, the
 * progress it reports and its result codes. Each test builds the Appliance in a using block, so
 * the appliance is disposed as soon as the crawl returns and every assert works only on the
 * returned Crawl. The boolean given to Appliance selects which model the appliance reports. The
 * second argument to Run lists the firmware versions the crawl accepts. The failure cases cover a
 * wrong password, an unsupported firmware list, cancellation, a port where nothing listens, a
 * malformed host name and the crawler selected by 1.
 */
using System.Linq;
using RestoreLib.Xml;
using Xunit;

namespace RestoreLib.Tests
{
    /// <summary>
    /// CrawlNasCgi(0, ...) against the HDL-GT / HDL-GTR stand-in on a free local port.
    /// </summary>
    public class CrawlTests
    {
        /// <summary>
        /// The appliance built with true reports firmware 1.20, which the list "1.00,1.10&lt;="
        /// accepts; the failure test relies on this when it raises the lower bound to 1.30.
        /// </summary>
        [Fact]
        public void HdlGtr_ReadsTheAppliancesSettings()
        {
            Crawl crawl;
            using (Appliance nas = new Appliance(true))
                crawl = Crawl.Run(0, "1.00,1.10<=", nas.Host, Appliance.Password);

            Assert.True(crawl.Started);
            Assert.Equal(0, crawl.Result);
            // Progress equal to its own sorted copy means the percentages never go down. With the
            // next two asserts, the crawl must end at 100 after more than 20 updates.
            Assert.Equal(crawl.Progress.OrderBy(p => p), crawl.Progress);
            Assert.Equal(100, crawl.Progress.Last());
            Assert.True(crawl.Progress.Count > 20);

            CXmlZalnetec m = crawl.Model;
            Assert.Equal("HDL-GTR", m.DeviceInfo.ProductName);
            Assert.Equal("1.20", m.DeviceInfo.FirmwareVersion);
            Assert.Equal("暗号化RAID5", m.StorageInfo.RaidType);
            // The crawl stamps its own crawler version into the model, and the parts left null
            // here are the same ones DoMask nulls.
            Assert.Equal(CRestoreLib.CRAWLER_VERSION, m.versionInfo);
            Assert.Null(m.NetworkInfo.AppleNetwork);
            Assert.Null(m.Backup);

            // network and Microsoft network
            Assert.Equal("NAS-OFFICE", m.NetworkInfo.HostInfo.HostName);
            Assert.Equal("本社ファイルサーバ", m.NetworkInfo.HostInfo.HostDescription);
            CXmlNetTcpip tcpip = m.NetworkInfo.TcpipInfo;
            Assert.False(tcpip.LanInfo.UseDHCP);
            Assert.Equal("SETTING", tcpip.LanInfo.IpSetting.Type);
            Assert.Equal("10.0.0.20", tcpip.LanInfo.IpSetting.IpAddress);
            Assert.Equal("255.255.255.0", tcpip.LanInfo.IpSetting.SubnetMask);
            Assert.Equal("10.0.0.1", tcpip.CommonInfo.Gateway);
            Assert.Equal("10.0.0.2", tcpip.CommonInfo.DNSServer);
            // The frame size is an unsigned property, hence the u suffix.
            Assert.Equal(4000u, tcpip.LanInfo.Frame.FrameSize);
            Assert.Equal("NT", m.NetworkInfo.MsNetwork.Method);
            Assert.Equal("OFFICEDOM", m.NetworkInfo.MsNetwork.NTDomain.DomainName);
            Assert.Equal("PDC01", m.NetworkInfo.MsNetwork.NTDomain.DomainController);
            Assert.Equal("10.0.0.5", m.NetworkInfo.MsNetwork.WinsSrv);
            CXmlNetShareService services = m.NetworkInfo.ShareService;
            Assert.True(services.MsShare.Enabled && services.MsShare.AccessLog.Enabled && services.AppleShare.Enabled && services.FtpShare.Enabled);
            Assert.True(services.Quota.Enabled);

            // shares, with their permissions and services
            Assert.Equal(new[] { "public", "docs", "media" }, m.ShareInfo.FolderList.Select(s => s.FolderName));
            // The indexes follow the order asserted just above: public, docs, media.
            CXmlShareFolder open = m.ShareInfo.FolderList[0], docs = m.ShareInfo.FolderList[1], media = m.ShareInfo.FolderList[2];
            Assert.Equal("USB/docs", docs.ShareTarget);
            Assert.Equal("社内文書", docs.FolderDescription);
            Assert.False(open.Permission.DetailPermission.Enabled);
            Assert.True(open.ShareService.AppleShare.Enabled && open.ShareService.FTPShare.Enabled && open.ShareService.MsShare.Trash.Enabled);
            Assert.True(docs.Permission.ReadOnly.Enabled);
            // Single() also fails on more than one entry, so docs must have exactly one read-only
            // user and exactly one read-only group.
            Assert.Equal("taro", docs.Permission.DetailPermission.ReadonlyMember.UserList.UserList.Single().Name);
            Assert.Equal("staff", docs.Permission.DetailPermission.ReadonlyMember.GroupList.GroupList.Single().Name);
            Assert.False(docs.ShareService.FTPShare.Enabled || docs.ShareService.MsShare.Trash.Enabled);
            Assert.False(media.Permission.ReadOnly.Enabled);
            Assert.Equal("hanako", media.Permission.DetailPermission.ReadwriteMember.UserList.UserList.Single().Name);
            Assert.Equal("family", media.Permission.DetailPermission.ReadwriteMember.GroupList.GroupList.Single().Name);
            Assert.True(media.ShareService.FTPShare.Enabled && !media.ShareService.AppleShare.Enabled);

            // users and groups, with members and quota limits
            Assert.Equal(new[] { "taro", "hanako", "jiro", "nobody" }, m.UserList.UserList.Select(u => u.UserName));
            Assert.Equal(new[] { "1000", "2000", "500", "100" }, m.UserList.UserList.Select(u => u.Quota.Limit));
            Assert.Equal("経理部 鈴木花子", m.UserList.UserList[1].UserDesc);
            Assert.Equal(new[] { "staff", "family" }, m.GroupList.GroupList.Select(g => g.GroupName));
            Assert.Equal(new[] { "taro", "jiro" }, m.GroupList.GroupList[0].UserList.UserList.Select(u => u.Name));
            Assert.Equal(new[] { "5000", "8000" }, m.GroupList.GroupList.Select(g => g.Quota.Limit));

            // mail and notices
            CXmlSysMail mail = m.SystemInfo.MailInfo;
            Assert.True(mail.Enabled);
            Assert.Equal("smtp.example.jp", mail.SMTPServer.SMTPServer);
            Assert.Equal(587u, mail.SMTPServer.Port);
            Assert.Equal("nas@example.jp", mail.MailFrom);
            Assert.Equal("CRAMMD5", mail.MailAuth.Type);
            Assert.Equal("pop.example.jp", mail.MailAuth.POPServer);
            Assert.Equal("nasmail", mail.MailAuth.SendUser.UserName);
            Assert.Equal(new[] { "admin@example.jp", "ops@example.jp" }, mail.MailtoList.MailtoList.Select(t => t.ToAddress));
            // Assert.All checks every recipient, so each one must carry this encoding.
            Assert.All(mail.MailtoList.MailtoList, t => Assert.Equal("ISO-2022-JP", t.Encoding));
            CXmlSysEventNotice notice = m.SystemInfo.EventNotice;
            Assert.True(notice.Backup.Enabled && notice.Syslog.Enabled && notice.PowerOn.Enabled && notice.Temparature.Enabled);
            Assert.Equal("raid@example.jp", notice.DiskError.MailTo.Single());
            // Repeat is set per notice: disk-error and UPS notices repeat, and the disk-full
            // notice does not.
            Assert.True(notice.DiskError.Repeat && notice.UPS.Repeat && !notice.DiskFull.Repeat);
            Assert.True(notice.DiskFull.Enabled && notice.Quota.Enabled);
            Assert.Equal("capacity@example.jp", notice.DiskFull.MailTo.Single());
            CXmlSysReportDiskUse report = m.SystemInfo.Report.DiskUse;
            Assert.True(report.Enabled);
            Assert.Equal(new[] { "mon", "fri" }, report.Days);
            Assert.Equal(8u, report.Time.TimeHour);
            Assert.Equal(45u, report.Time.TimeMinites);

            // eco, power schedule, UPS, LED, volume
            CXmlSysEco eco = m.SystemInfo.EcoInfo;
            Assert.Equal(20u, eco.DefaultTime.Minutes);
            Assert.True(eco.BuiltinDisk.Enabled);
            Assert.Equal(20u, eco.BuiltinDisk.Minutes);
            // Single() requires exactly one eSATA entry, and that entry is port 1 and enabled.
            CXmlSysEcoTargetExtra esata = eco.ESATADisk.Single();
            Assert.Equal(1, esata.Port);
            Assert.True(esata.Enabled);
            Assert.Equal(new[] { 1, 2 }, eco.USBDisk.Select(u => u.Port));
            Assert.Equal(new[] { true, false }, eco.USBDisk.Select(u => u.Enabled));
            // The second USB disk is disabled but still carries 20 minutes, so minutes are read
            // even for a disabled port.
            Assert.Equal(20u, eco.USBDisk[1].Minutes);
            CXmlSysPowerSetting power = m.SystemInfo.PowerSetting;
            Assert.True(power.AutoResume.Enabled);
            Assert.Equal(new[] { "Monday", "Wednesday", "Saturday" }, power.PowerSchedule.DaySchedule.Select(d => d.Day));
            CXmlSysPowerDayschedule monday = power.PowerSchedule.DaySchedule[0];
            // The values are packed as on hour, on minute, off hour and off minute, so Monday
            // turns on at 8:30 and off at 20:00.
            Assert.Equal(new uint[] { 8, 30, 20, 0 }, new[] { monday.OnTime.Hour, monday.OnTime.Minutes, monday.OffTime.Hour, monday.OffTime.Minutes });
            // Wednesday has no off time and Saturday has no on time; each shows this through
            // Enabled being false.
            Assert.False(power.PowerSchedule.DaySchedule[1].OffTime.Enabled);
            Assert.False(power.PowerSchedule.DaySchedule[2].OnTime.Enabled);
            Assert.True(m.SystemInfo.UPSInfo.Warning.Enabled);
            Assert.Equal(5u, m.SystemInfo.UPSInfo.UPSTime.Minutes);
            Assert.Equal("medium", m.SystemInfo.LedType);
            Assert.True(m.VolumeInfo.ActiveRepair.Enabled);
            // These weekdays are capitalised, unlike the lower-case days of the disk-use report.
            Assert.Equal(new[] { "Mon", "Thu" }, m.VolumeInfo.ActiveRepair.ScheduleWeekday);
            Assert.Equal(3u, m.VolumeInfo.ActiveRepair.ScheduleTime.TimeHour);
            Assert.Equal(30u, m.VolumeInfo.ActiveRepair.ScheduleTime.TimeMinites);
        }

        /// <summary>
        /// With false the appliance reports the other model, still at firmware 1.20, which the
        /// single-version list "1.20" matches.
        /// </summary>
        [Fact]
        public void HdlGt_DropsTheAccessLogAndReadsNoQuota()
        {
            Crawl crawl;
            using (Appliance nas = new Appliance(false))
                crawl = Crawl.Run(0, "1.20", nas.Host, Appliance.Password);

            Assert.Equal(0, crawl.Result);
            Assert.Equal("HDL-GT", crawl.Model.DeviceInfo.ProductName);
            // For this model the access log is null rather than disabled and quota is off. No user
            // has a limit, and the fourth user seen on the other model is absent.
            Assert.Null(crawl.Model.NetworkInfo.ShareService.MsShare.AccessLog);
            Assert.False(crawl.Model.NetworkInfo.ShareService.Quota.Enabled);
            Assert.Equal(new[] { "taro", "hanako", "jiro" }, crawl.Model.UserList.UserList.Select(u => u.UserName));
            Assert.All(crawl.Model.UserList.UserList, u => Assert.Null(u.Quota.Limit));
            Assert.Equal(3, crawl.Model.ShareInfo.FolderList.Count);
            // mail sending off, with an empty SMTP port: the rest of the page is still read
            CXmlSysMail mail = crawl.Model.SystemInfo.MailInfo;
            // Mail sending is off and the SMTP port field is empty, which reads as 0; the sender
            // address that follows is still filled.
            Assert.False(mail.Enabled);
            Assert.Equal(0u, mail.SMTPServer.Port);
            Assert.Equal("nas-gt@example.jp", mail.MailFrom);
        }

        [Fact]
        public void FailedCrawls_GiveTheirResultCodes()
        {
            using (Appliance nas = new Appliance(false))
            {
                // A wrong password stops the crawl with ERR_LOGIN.
                Assert.Equal(CRestoreLib.ERR_LOGIN, Crawl.Run(0, "1.20", nas.Host, "wrong").Result);
                // Raising the lower bound to 1.30 leaves 1.20 outside the accepted list, which
                // gives ERR_UNSUPPORTEDFW.
                Assert.Equal(CRestoreLib.ERR_UNSUPPORTEDFW, Crawl.Run(0, "1.00,1.30<=", nas.Host, Appliance.Password).Result);
                Crawl cancelled = Crawl.Run(0, "1.20", nas.Host, Appliance.Password, cancelled: true);
                Assert.Equal(CRestoreLib.ERR_USERCANCELED, cancelled.Result);
                // The cancelled crawl leaves the firmware version null, so the cancel takes effect
                // before that version is stored.
                Assert.Null(cancelled.Model.DeviceInfo.FirmwareVersion);
            }
            // The port comes from Appliance.FreePort outside any using block, so no appliance
            // listens there and the crawl gets ERR_HOSTNOTFOUND. Progress still reaches 100 on
            // this failure.
            Crawl closed = Crawl.Run(0, "1.20", "127.0.0.1:" + Appliance.FreePort(), Appliance.Password);
            Assert.Equal(CRestoreLib.ERR_HOSTNOTFOUND, closed.Result);
            Assert.Equal(100, closed.Progress.Last());
        }

        [Fact]
        public void InvalidHostName_ShowsAMessageAndReturnsFalse()
        {
            // A host name containing a space is rejected before any crawl. The fifth argument
            // leaves cancellation off and the sixth dismisses the one message dialog. Result keeps
            // -1 because nothing ran.
            Crawl crawl = Crawl.Run(0, "1.20", "bad host", Appliance.Password, false, UiThread.Dismiss);
            Assert.False(crawl.Started);
            Assert.Equal(-1, crawl.Result);
            Assert.Equal(new[] { "ホスト名エラー" }, crawl.Dialogs);
        }

        [Fact]
        public void TsHtgl_OnAHostThatIsNotOne_GivesThree()
        {
            Crawl crawl;
            using (Appliance nas = new Appliance(false))
                crawl = Crawl.Run(1, "1.00", nas.Host, Appliance.Password);

            Assert.Equal(3, crawl.Result);
            Assert.Equal(100, crawl.Progress.Last());
        }
    }
}
