/*
 * Reads and writes the encrypted settings file. saveFile serializes CXmlZalnetec to XML, encrypts
 * it with either the caller's lock password or a generated key, stores that key (or a check value
 * of the password) encrypted with the formatted save time, and writes the CDataFile wrapper.
 * loadFile reverses these steps and shows a password dialog when the file was locked.
 * getCreateTime and getPasswordCheck must give the same results at save and at load, and both
 * switch to older rules for files whose version is 1.0.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;

using RestoreLib.Xml;

namespace RestoreLib
{
    /// <summary>
    /// ファイルの入出力を扱います
    /// </summary>
    public class CFileUtil
    {
        /// <summary>
        /// The load result codes are all negative, so 0 alone means success.
        /// </summary>
        public const int RESULT_FILENOTFOUND = -1;
        public const int RESULT_CANNOTLOADXML = -2;
        public const int RESULT_CANCELFILELOCKPASSWD = -3;
        public const int RESULT_CANNOTDECODEXML = -4;
        public const int RESULT_CANNOTDESERIALIZEXML = -5;

        /// <summary>
        /// Written into every saved file. Any value other than VERSION_LOCALTIME makes loading use
        /// the UTC time format and the encrypted password check.
        /// </summary>
        public static string VERSION = "1.1";

        // 1.0のファイルは、保存したPCの時刻と言語で書式化した日付を使い、ファイルロックパスワードをそのまま持つ
        public const string VERSION_LOCALTIME = "1.0";

        /// <summary>
        /// The ddd part is a day name, so the text depends on the culture used to format it.
        /// </summary>
        public static string DATETIMEFORMAT = "yyyy-MM-dd-ddd-HH-mm-ss";

        /// <summary>
        // 暗号キーに使う保存日時を返します(どのPCでも同じになるよう、UTCと固定の書式にする)
        /// </summary>
        public static string getCreateTime(CDataFile datafile)
        {
            // Version 1.0 files are keyed with local time in the current culture, so the same
            // string comes back only under the same time zone and language.
            if (VERSION_LOCALTIME.Equals(datafile.AppVersion))
            {
                return datafile.CreateTime.ToString(DATETIMEFORMAT);
            }
            // Converting to UTC and using the invariant culture gives the same string for the same
            // stored instant on any PC.
            return datafile.CreateTime.ToUniversalTime().ToString(DATETIMEFORMAT, CultureInfo.InvariantCulture);
        }

        /// <summary>
        // ファイルロックパスワードの照合値を返します(パスワードそのものはファイルに持たない)
        // 暗号キーはパスワードに日付を足したもの(空のパスワードでも暗号キーになる)
        /// </summary>
        public static string getPasswordCheck(CDataFile datafile, string createtime, string passwd)
        {
            // Version 1.0 files store the password itself, so the check value is the raw entry.
            if (VERSION_LOCALTIME.Equals(datafile.AppVersion))
            {
                return passwd;
            }
            // Encrypts the time string with the password plus time as the key. An empty password
            // still gives a usable key, namely the time string alone.
            return CDESTools.EncryptString(createtime, passwd + createtime);
        }

        /// <summary>
        // ファイルを読み込んで、ランディスク情報を返します
        /// </summary>
        public static int loadFile(string path, ref CXmlZalnetec zalnetecinfo)
        {
            // Each early return leaves zalnetecinfo as the caller passed it.
            if(!File.Exists(path))
            {
                return RESULT_FILENOTFOUND;
            }

            // XMLロード
            CDataFile datafile = loadXML(path);
            if (datafile == null)
            {
                return RESULT_CANNOTLOADXML;
            }

            // パスワード
            string createtime = getCreateTime(datafile);
            // For an unlocked file this is already the data key. For a locked file it is the check
            // value that saveFile stored.
            string decpasswd = CDESTools.DecryptString(datafile.EncryptedKey, createtime);
            if (datafile.PasswordExists)
            {
                string passwd = "";
                FormPassword fp = new FormPassword();
                fp.Text = "ファイルロックパスワードを入力";
                // Keeps asking until the check matches or the user cancels. A wrong entry shows an
                // error and clears the field.
                while (true)
                {
                    DialogResult dr = fp.ShowDialog();
                    if (dr == DialogResult.Cancel)
                    {
                        fp.Dispose();
                        return RESULT_CANCELFILELOCKPASSWD;
                    }

                    passwd = fp.InputPassword;

                    if (getPasswordCheck(datafile, createtime, passwd).Equals(decpasswd))
                    {
                        // The check matched, so the entered password replaces the check value and
                        // becomes the key for the data.
                        decpasswd = passwd;
                        break;
                    }
                    MessageBox.Show("ファイルロックパスワードが一致しません", "ファイルロック", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    fp.InputPassword = "";
                }
                fp.Dispose();
            }

            // XML複合化
            string xmldata = CDESTools.DecryptString(datafile.ZalnetecData, decpasswd);
            // The data was encrypted as UTF-8 text in saveFile, so it is turned back into UTF-8
            // bytes for the deserializer.
            byte[] udata = System.Text.Encoding.UTF8.GetBytes(xmldata);
            if (udata == null)
            {
                return RESULT_CANNOTDECODEXML;
            }

            // XMLデシリアライズ
            XmlSerializer deserializer = new XmlSerializer(typeof(CXmlZalnetec));
            MemoryStream stm = new MemoryStream(udata);
            if (!stm.CanRead)
            {
                return RESULT_CANNOTDESERIALIZEXML;
            }

            // The caller's object is replaced only here, after decryption and deserialization have
            // both run.
            zalnetecinfo = (CXmlZalnetec)deserializer.Deserialize(stm);
            stm.Close();
            return 0;
        }

        /// <summary>
        // ファイルを書き込みます
        /// zalnetecinfo  書き込むランディスク情報
        /// </summary>
        public static bool saveFile(string path, string key, CXmlZalnetec zalnetecinfo)
        {
            // Construction stamps CreateTime with the current time, and the key derivation below
            // uses that time.
            CDataFile datafile = new CDataFile();
            
            string enckey = "";
            // AppVersion is still null at this point, so the UTC form is used, which matches what
            // loadFile computes for the VERSION written just below.
            string createtime = getCreateTime(datafile);
            
            if (zalnetecinfo == null)
            {
                return false;
            }
            
            datafile.AppVersion = VERSION;

            // 暗号キー
            if (key.Length > 0)
            {
                // 指定した暗号キーを使用する
                enckey = key;
                // A non-empty key is both the data key and the lock password. In that case only
                // its check value, encrypted with the time, goes into EncryptedKey.
                datafile.PasswordExists = true;
            }
            else
            {
                // 自動でパスワードを作成する
                byte[] rndbytes = new byte[4];
                using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                {
                    rng.GetBytes(rndbytes);
                }
                // The remainder after dividing by 1024 keeps the random part between 0 and 1023.
                int rndvalue = (int)(BitConverter.ToUInt32(rndbytes, 0) % 1024);
                // The generated key is the local save time in DATETIMEFORMAT, then "-", VERSION,
                // "-" and the random number. For example, a random value of 517 makes the key end
                // in "-1.1-517". It is stored encrypted only with the time string.
                enckey = datafile.CreateTime.ToString(DATETIMEFORMAT) + "-" + VERSION + "-" + rndvalue;
                datafile.PasswordExists = false;
            }

            // 暗号キーを日付で暗号化する(ファイルロックパスワードは照合値だけを持つ)
            datafile.EncryptedKey = CDESTools.EncryptString(datafile.PasswordExists ? getPasswordCheck(datafile, createtime, enckey) : enckey, createtime);

            // XMLにシリアライズ
            XmlSerializer serializer = new XmlSerializer(typeof(CXmlZalnetec));
            MemoryStream stm = new MemoryStream();
            serializer.Serialize(stm, zalnetecinfo);
            // ToArray copies the whole buffer whatever the stream position is, so no rewind is
            // needed after Serialize.
            byte[] data = stm.ToArray();
            stm.Close();

            // XMLデータを暗号化
            string xmldata = System.Text.Encoding.UTF8.GetString(data);
            // Encrypted with the same key that loadFile recovers: the lock password, or the
            // generated key.
            datafile.ZalnetecData = CDESTools.EncryptString(xmldata, enckey);
            return saveXML(path, datafile);
        }

        // XMLファイルの読み込み
        public static CDataFile loadXML(string xmlpath)
        {
            // Returns null when the file is missing or unreadable, or when the XML does not
            // deserialize. The exception's stack trace goes to the console.
            CDataFile datafile = null;
            XmlSerializer deserializer = null;

            // XMLデシリアライズで展開
            FileStream fs = null;
            try
            {
                deserializer = new XmlSerializer(typeof(CDataFile));
                // FileMode.Open throws when the file does not exist, and the catch below turns
                // that into null.
                fs = new FileStream(xmlpath, FileMode.Open);
                if (!fs.CanRead)
                {
                    return null;
                }
                datafile = (CDataFile)deserializer.Deserialize(fs);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
                datafile = null;
            }
            finally
            {
                if (fs != null)
                {
                    // ファイルを閉じる
                    fs.Close();
                    fs.Dispose();
                }
            }
            // 返して終了
            return datafile;
        }
        // XMLファイルの記録
        public static bool saveXML(string xmlpath, CDataFile datafile)
        {
            // A null wrapper returns false before any file is created or truncated.
            if(datafile == null)
            {
                return false;
            }

            // XMLにする
            XmlSerializer serializer = new XmlSerializer(typeof(CDataFile));
            // FileMode.Create truncates an existing file, so the old content is lost even if
            // serialization then fails.
            FileStream fs = new FileStream(xmlpath, FileMode.Create);
            if (!fs.CanWrite)
            {
                return false;
            }
            serializer.Serialize(fs, datafile);
            fs.Close();
            return true;
        }

        // XMLファイルの読み込み(デバッグ用)
        public static CXmlZalnetec loadXMLDbg(string xmlpath)
        {
            // Reads an unencrypted CXmlZalnetec XML file directly. Unlike loadXML, exceptions from
            // opening or deserializing reach the caller.
            CXmlZalnetec data = null;
            XmlSerializer deserializer = new XmlSerializer(typeof(CXmlZalnetec));

            // XMLデシリアライズで展開
            FileStream fs = new FileStream(xmlpath, FileMode.Open);
            try
            {
                if (!fs.CanRead)
                {
                    return null;
                }
                data = (CXmlZalnetec)deserializer.Deserialize(fs);
            }
            finally
            {
                fs.Close();
            }

            // 返して終了
            return data;
        }
        // XMLファイルの記録(デバッグ用)
        public static bool saveXMLDbg(string xmlpath, CXmlZalnetec zalnetecinfo)
        {
            // XMLにする
            XmlSerializer serializer = new XmlSerializer(typeof(CXmlZalnetec));
            // Writes the settings as plain, unencrypted XML and overwrites any existing file.
            FileStream fs = new FileStream(xmlpath, FileMode.Create);
            if (!fs.CanWrite)
            {
                return false;
            }
            serializer.Serialize(fs, zalnetecinfo);
            fs.Close();
            return true;
        }
    }
}
