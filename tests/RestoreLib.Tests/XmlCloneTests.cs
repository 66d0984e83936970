/*
 * Checks that Clone on each XML model class copies a field that is set after another field left
 * null. Each class gets one object, and the asserts run on its copy.
 */
using RestoreLib.Xml;
using Xunit;

namespace RestoreLib.Tests
{
    public class XmlCloneTests
    {
        // Each model keeps a field null (absent from the XML, or left unset by the crawler or DoMask);
        // the fields copied after it must still reach the copy.
        [Fact]
        public void Clone_CopiesEveryFieldWhenAnotherIsNull()
        {
            CXmlBackupJob job = new CXmlBackupJob();
            // Each assert calls Clone again, so each one checks a fresh copy; BackupTimes is
            // unsigned, hence 3u.
            job.BackupTimes = 3;
            job.Destination = "usbdisk1";
            Assert.Equal("usbdisk1", job.Clone().Destination);
            Assert.Equal(3u, job.Clone().BackupTimes);

            CXmlBackupSource source = new CXmlBackupSource();
            source.passwd = "srcpw";
            Assert.Equal("srcpw", source.Clone().passwd);

            CXmlShareFolder share = new CXmlShareFolder();
            share.FolderName = "docs";
            share.ShareTarget = "USB/docs";
            Assert.Equal("USB/docs", share.Clone().ShareTarget);

            CXmlGroup group = new CXmlGroup("staff");
            // Quota already exists on a new group, so its limit can be set directly.
            group.Quota.Limit = "100";
            Assert.Equal("100", group.Clone().Quota.Limit);

            CXmlUser user = new CXmlUser("taro");
            user.Password = "userpw";
            Assert.Equal("userpw", user.Clone().Password);

            CXmlNetTcpipIpsetting ip = new CXmlNetTcpipIpsetting();
            ip.IpAddress = "10.0.0.5";
            Assert.Equal("10.0.0.5", ip.Clone().IpAddress);

            CXmlNetNTDomain domain = new CXmlNetNTDomain();
            domain.DomainController = "DC1";
            Assert.Equal("DC1", domain.Clone().DomainController);

            CXmlSysMail mail = new CXmlSysMail();
            mail.Encoding = "UTF-8";
            Assert.Equal("UTF-8", mail.Clone().Encoding);

            CXmlSysMailSenduser sender = new CXmlSysMailSenduser();
            sender.Password = "mailpw";
            Assert.Equal("mailpw", sender.Clone().Password);

            CXmlNetTimeMachine timemachine = new CXmlNetTimeMachine();
            // The list entry must reach the copy, so Single sees exactly one client.
            timemachine.ClientList.ClientData.Add(new CXmlNetClient());
            Assert.Single(timemachine.Clone().ClientList.ClientData);

            CXmlSysISSSetting iss = new CXmlSysISSSetting();
            iss.ISSId = "iss-1";
            Assert.Equal("iss-1", iss.Clone().ISSId);

            CXmlVolume volume = new CXmlVolume();
            // ActiveRepair is nulled on purpose, so the eSATA list copied after it is checked past
            // a null field.
            volume.ActiveRepair = null;
            volume.VolESATA.Add(new CXmlVolESATA());
            Assert.Single(volume.Clone().VolESATA);

            CXmlNetTcpipLan lan = new CXmlNetTcpipLan();
            // WakeupOnLan is nulled the same way before the MAC address is checked.
            lan.WakeupOnLan = null;
            lan.MACAddress = "00:11:22:33:44:55";
            Assert.Equal("00:11:22:33:44:55", lan.Clone().MACAddress);
        }
    }
}
