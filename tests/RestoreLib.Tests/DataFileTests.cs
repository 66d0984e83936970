/*
 * Tests how CRestoreLib and CFileUtil save and load data files: raw bytes through SaveInfoData and
 * LoadInfoData, whole models through saveFile and loadFile, and readable XML through saveXMLDbg
 * and loadXMLDbg, along with what DoMask strips. A non-empty lock password encrypts the stored
 * data and marks the file locked. CheckPasswdLockedFile reports a locked file as 1, an unlocked
 * one as 0 and a missing one as -1. Tests that need a password dialog run inside UiThread.Run and
 * queue their answers with UiThread.AnswerDialogs before the call that shows the dialogs.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using RestoreLib.Xml;
using Xunit;

namespace RestoreLib.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the constructor and Dispose give every test a
    /// fresh directory and afterwards delete it with everything inside.
    /// </summary>
    public class DataFileTests : IDisposable
    {
        /// <summary>
        /// A GUID in N format is 32 hex digits with no dashes, so the directories of concurrent
        /// test instances do not clash.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "restorelib-" + Guid.NewGuid().ToString("N"));

        public DataFileTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Sets fields that DoMask nulls (TimeMachine under AppleNetwork, WakeupOnLan, ISSService)
        /// next to fields it keeps, so the masking and round-trip tests can tell the two kinds
        /// apart. The nested objects are assigned into directly because a new CXmlZalnetec already
        /// holds them.
        /// </summary>
        internal static CXmlZalnetec FilledModel()
        {
            CXmlZalnetec model = new CXmlZalnetec();
            model.DeviceInfo.ProductName = "HDL-GTR";
            model.DeviceInfo.FirmwareVersion = "1.20";
            model.NetworkInfo.HostInfo.HostName = "NAS-OFFICE";
            model.NetworkInfo.TcpipInfo.CommonInfo.Gateway = "10.0.0.1";
            model.NetworkInfo.TcpipInfo.LanInfo.WakeupOnLan.Enabled = true;
            model.NetworkInfo.AppleNetwork.TimeMachine.Enabled = true;
            CXmlShareFolder share = new CXmlShareFolder();
            share.FolderName = "docs";
            share.Permission.DetailPermission.Enabled = true;
            share.Permission.DetailPermission.ReadonlyMember.UserList.UserList.Add(new CXmlNameElement("taro"));
            model.ShareInfo.FolderList.Add(share);
            model.UserList.UserList.Add(new CXmlUser("taro"));
            model.SystemInfo.EventNotice.DiskError.Repeat = true;
            model.SystemInfo.ISSService.Enabled = true;
            model.SystemInfo.Report.DiskUse.Days.Add("mon");
            return model;
        }

        private string InDir(string name)
        {
            return Path.Combine(dir, name);
        }

        [Fact]
        public void SaveInfoDataThenLoadInfoData_WithAndWithoutLockPassword()
        {
            // The payload contains non-ASCII text, so the locked case can check that the plain
            // text no longer appears in the file.
            byte[] data = Encoding.UTF8.GetBytes("<zalnetec>設定</zalnetec>");
            byte[] loaded;

            Assert.True(CRestoreLib.SaveInfoData(data, data.Length, InDir("open.dat"), ""));
            Assert.Equal(0, CRestoreLib.CheckPasswdLockedFile(InDir("open.dat")));
            // LoadInfoData returns the number of bytes it read and fills loaded, so a round trip
            // must give back the same length and the same bytes.
            Assert.Equal(data.Length, CRestoreLib.LoadInfoData(out loaded, InDir("open.dat"), ""));
            Assert.Equal(data, loaded);

            Assert.True(CRestoreLib.SaveInfoData(data, data.Length, InDir("locked.dat"), "lockpw"));
            Assert.Equal(1, CRestoreLib.CheckPasswdLockedFile(InDir("locked.dat")));
            Assert.DoesNotContain("設定", File.ReadAllText(InDir("locked.dat")));
            Assert.Equal(data.Length, CRestoreLib.LoadInfoData(out loaded, InDir("locked.dat"), "lockpw"));
            Assert.Equal(data, loaded);
        }

        [Fact]
        public void LockedFile_KeepsNoPassword_AndVersion10FilesStillLoad()
        {
            byte[] data = Encoding.UTF8.GetBytes("<zalnetec/>");
            byte[] loaded;
            CRestoreLib.SaveInfoData(data, data.Length, InDir("locked.dat"), "lockpw");
            // Decrypting the saved key with the file's creation time must not give back the
            // password, so a file locked by the current code does not store the password in that
            // form.
            CDataFile saved = CFileUtil.loadXML(InDir("locked.dat"));
            Assert.NotEqual("lockpw", CDESTools.DecryptString(saved.EncryptedKey, CFileUtil.getCreateTime(saved)));

            // A 1.0 file keeps the password itself, encrypted with the local time in the current culture's format.
            CDataFile old = new CDataFile();
            old.AppVersion = "1.0";
            old.PasswordExists = true;
            old.EncryptedKey = CDESTools.EncryptString("lockpw", old.CreateTime.ToString(CFileUtil.DATETIMEFORMAT));
            old.ZalnetecData = CDESTools.EncryptString("<zalnetec/>", "lockpw");
            CFileUtil.saveXML(InDir("old.dat"), old);
            Assert.Equal(0, CRestoreLib.LoadInfoData(out loaded, InDir("old.dat"), "other"));
            Assert.Equal(data.Length, CRestoreLib.LoadInfoData(out loaded, InDir("old.dat"), "lockpw"));
            Assert.Equal(data, loaded);
        }

        [Fact]
        public void SavedFile_LoadsUnderAnotherCulture()
        {
            byte[] data = Encoding.UTF8.GetBytes("<zalnetec/>");
            byte[] loaded;
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // th-TH uses the Thai Buddhist calendar by default, so a date formatted there
                // shows a different year than under en-US. Loading must still succeed after the
                // culture changes.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("th-TH");
                CRestoreLib.SaveInfoData(data, data.Length, InDir("open.dat"), "");
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                Assert.Equal(data.Length, CRestoreLib.LoadInfoData(out loaded, InDir("open.dat"), ""));
            }
            finally
            {
                // Restoring the culture in finally keeps the change from leaking into other tests
                // on this thread.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void LoadInfoData_WrongPasswordOrMissingFile_GivesSizeZero()
        {
            byte[] data = Encoding.UTF8.GetBytes("<zalnetec/>");
            byte[] loaded;
            CRestoreLib.SaveInfoData(data, data.Length, InDir("locked.dat"), "lockpw");

            Assert.Equal(0, CRestoreLib.LoadInfoData(out loaded, InDir("locked.dat"), "other"));
            // A wrong password gives size 0 and a null array.
            Assert.Null(loaded);
            Assert.Equal(0, CRestoreLib.LoadInfoData(out loaded, InDir("missing.dat"), ""));
            Assert.Equal(-1, CRestoreLib.CheckPasswdLockedFile(InDir("missing.dat")));
        }

        [Fact]
        public void SaveFileThenLoadFile_KeepsTheModel()
        {
            Assert.True(CFileUtil.saveFile(InDir("model.dat"), "", FilledModel()));
            Assert.Equal(0, CRestoreLib.CheckPasswdLockedFile(InDir("model.dat")));

            CXmlZalnetec loaded = null;
            // loadFile returns 0 on success and fills the model through the ref argument.
            Assert.Equal(0, CFileUtil.loadFile(InDir("model.dat"), ref loaded));
            Assert.Equal("HDL-GTR", loaded.DeviceInfo.ProductName);
            Assert.Equal("10.0.0.1", loaded.NetworkInfo.TcpipInfo.CommonInfo.Gateway);
            Assert.Equal("taro", loaded.ShareInfo.FolderList[0].Permission.DetailPermission.ReadonlyMember.UserList.UserList[0].Name);
            Assert.True(loaded.SystemInfo.EventNotice.DiskError.Repeat);
            Assert.Equal(new[] { "mon" }, loaded.SystemInfo.Report.DiskUse.Days);
        }

        [Fact]
        public void LoadFile_MissingFileOrNotADataFile()
        {
            CXmlZalnetec loaded = null;
            Assert.Equal(CFileUtil.RESULT_FILENOTFOUND, CFileUtil.loadFile(InDir("missing.dat"), ref loaded));
            File.WriteAllText(InDir("junk.dat"), "not a data file");
            // A file that exists but is not the expected XML gives RESULT_CANNOTLOADXML, and
            // loaded stays null after both failures.
            Assert.Equal(CFileUtil.RESULT_CANNOTLOADXML, CFileUtil.loadFile(InDir("junk.dat"), ref loaded));
            Assert.Null(loaded);
        }

        [Fact]
        public void LoadFile_LockedFile_AsksUntilThePasswordMatches()
        {
            CFileUtil.saveFile(InDir("locked.dat"), "lockpw", FilledModel());
            CXmlZalnetec loaded = null;

            int result = UiThread.Run(() =>
            {
                // The answers are used in order: the wrong password is typed, the error message is
                // dismissed, then the right password is typed. The recorded titles show the prompt
                // returns after a failure until the password matches.
                var titles = UiThread.AnswerDialogs(UiThread.Type("wrong"), UiThread.Dismiss, UiThread.Type("lockpw"));
                int r = CFileUtil.loadFile(InDir("locked.dat"), ref loaded);
                Assert.Equal(new[] { "ファイルロックパスワードを入力", "ファイルロック", "ファイルロックパスワードを入力" }, titles);
                return r;
            });

            Assert.Equal(0, result);
            Assert.Equal("NAS-OFFICE", loaded.NetworkInfo.HostInfo.HostName);
        }

        [Fact]
        public void LoadFile_LockedFile_Cancelled()
        {
            CFileUtil.saveFile(InDir("locked.dat"), "lockpw", FilledModel());
            CXmlZalnetec loaded = null;

            int result = UiThread.Run(() =>
            {
                // Dismissing the first prompt ends loadFile with RESULT_CANCELFILELOCKPASSWD and
                // leaves no model.
                UiThread.AnswerDialogs(UiThread.Dismiss);
                return CFileUtil.loadFile(InDir("locked.dat"), ref loaded);
            });

            Assert.Equal(CFileUtil.RESULT_CANCELFILELOCKPASSWD, result);
            Assert.Null(loaded);
        }

        [Fact]
        public void InputPassword_OkGivesThePassword_CancelGivesFalse()
        {
            string password = null;
            bool ok = UiThread.Run(() =>
            {
                UiThread.AnswerDialogs(UiThread.Type("admin123"));
                return CRestoreLib.InputPassword(out password);
            });
            Assert.True(ok);
            Assert.Equal("admin123", password);

            bool cancelled = UiThread.Run(() =>
            {
                UiThread.AnswerDialogs(UiThread.Dismiss);
                return CRestoreLib.InputPassword(out password);
            });
            Assert.False(cancelled);
            // A cancelled prompt puts the empty string, not null, into password.
            Assert.Equal("", password);
        }

        [Fact]
        public void DoMask_DropsWhatIsNotWrittenBack()
        {
            CXmlZalnetec model = FilledModel();
            // DoMask changes the model in place. It stamps the crawler version and the update time
            // and nulls the parts asserted below, while ordinary settings such as the host name
            // stay.
            CRestoreLib.DoMask(model);

            Assert.Equal(CRestoreLib.CRAWLER_VERSION, model.versionInfo);
            Assert.False(string.IsNullOrEmpty(model.UpdateTime));
            Assert.Null(model.NetworkInfo.AppleNetwork);
            Assert.Null(model.NetworkInfo.Replication);
            Assert.Null(model.NetworkInfo.TcpipInfo.LanInfo.WakeupOnLan);
            Assert.Null(model.SystemInfo.ISSService);
            Assert.Null(model.Backup);
            Assert.Equal("NAS-OFFICE", model.NetworkInfo.HostInfo.HostName);
        }

        [Fact]
        public void SaveXmlDbgThenLoadXmlDbg_KeepsTheModel()
        {
            CXmlZalnetec model = FilledModel();
            CRestoreLib.DoMask(model);
            // saveXMLDbg writes readable XML, so the host name appears as plain text. loadXMLDbg
            // reads the file back with the masked parts still null.
            Assert.True(CFileUtil.saveXMLDbg(InDir("model.xml"), model));
            Assert.Contains("NAS-OFFICE", File.ReadAllText(InDir("model.xml")));

            CXmlZalnetec loaded = CFileUtil.loadXMLDbg(InDir("model.xml"));
            Assert.Equal("1.20", loaded.DeviceInfo.FirmwareVersion);
            Assert.Null(loaded.Backup);
            Assert.Null(loaded.NetworkInfo.AppleNetwork);
            Assert.Equal("docs", loaded.ShareInfo.FolderList[0].FolderName);
        }
    }
}
