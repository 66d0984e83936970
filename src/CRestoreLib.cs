/*
 * Prompts for a password, saves and loads an encrypted data file, and launches crawler forms
 * against a host. SaveInfoData encrypts the payload with either the user's password or a generated
 * one. It also stores an EncryptedKey, encrypted with the file's creation-time string, which
 * CheckPasswdLockedFile and LoadInfoData read back to decide whether a password is needed and to
 * verify it. CrawlNasCgi checks the host, clears the cache and opens a non-modal crawler form.
 * What happens during the crawl is left to that form and to the callbacks handed to it.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace RestoreLib
{
	public class CRestoreLib
	{
		/// <summary>
		/// Callback functions type defines
		/// </summary>
		/// <param name="indexno">index number</param>
		/// <param name="data">data</param>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void CallBackFPT(int indexno, string data);

		/// <summary>
		/// DoMask writes this value into each masked result as versionInfo.
		/// </summary>
		public static string CRAWLER_VERSION = "2.0";

		// 特定のタイムアウト間隔または待機ハンドルの1つに信号が送られるまで現在のスレッドを待機させます。
		public const int WAITFORSINGLEOBJECT_TIMEOUT = 10;
		/// <summary>
		/// These are the return values of WaitForSingleObject: 0 when the handle is signaled, 128
		/// for an abandoned mutex, 192 for a completed I/O callback and 258 for a timeout.
		/// </summary>
		public const int WAIT_OBJECT_0 = 0;
		public const int WAIT_ABANDONED = 128;
		public const int WAIT_IO_COMPLETION = 192;
		public const int WAIT_TIMEOUT = 258;

		public const int NOERROR = 0;           //エラー無し
		public const int ERR_USERCANCELED = 1;  //ユーザからキャンセル操作が行われた
		public const int ERR_LOGIN = 2;         //管理者パスワードが違う
		/// <summary>
		/// ERR_NETWORK, ERR_INVALIDHOST, ERR_HOSTNOTFOUND and ERR_INVALIDPAGE all equal 3, so a
		/// result of 3 does not say which of them occurred.
		/// </summary>
		public const int ERR_NETWORK = 3;       //接続するネットワークが無し
		public const int ERR_INVALIDHOST = 3;   //ホスト名が不正
		public const int ERR_HOSTNOTFOUND = 3;  //指定したホスト名がネットワーク上に見つからない
		public const int ERR_UNSUPPORTEDFW = 4;	//ZALNETECはファームウェアのバージョンが古いため、バックアップすることができません。
		public const int ERR_INVALIDPAGE = 3;   //指定されたWebページの解析に失敗した
		public const int ERR_INVALIDDATA = 5;   //保存データが不正で、書き戻し出来ない
		public const int ERR_UNKNOWN = 999;     //正体不明のエラー
		/// <summary>
		/// CheckPasswdLockedFile returns this when the file cannot be checked at all, which keeps
		/// it distinct from its 0 and 1 answers.
		/// </summary>
		public const int CHECK_ERROR = -1;      //チェックのエラー

		#region Unsafe API methods

		/// <summary>
		/// 新しい名前付きまたは名前なしのイベントオブジェクトを生成
		/// </summary>
		/// <param name="lpEventAttr">ハンドルを継承できるようにするかを示すSECURITY_ATTRIBUTES構造体へのポインタです。NULLを指定した場合、戻り値のハンドルは継承不可能になる</param>
		/// <param name="bManualReset">TRUEを指定した場合、イベントオブジェクトをResetEvent関数で非シグナル状態にするまでシグナル状態を保つ</param>
		/// <param name="bInitState">イベントオブジェクトの最初の状態をシグナル状態にしたい場合はTRUEを指定し、非シグナル状態にしたい場合はFALSEを指定する</param>
		/// <param name="lpName">"Global\"のプレフィックスを付ければグローバル名前空間に作成することができる</param>
		/// <returns>作成したイベントオブジェクトのハンドルを返す</returns>
		[DllImport("kernel32.dll")]
		public static extern IntPtr CreateEvent(IntPtr lpEventAttr, bool bManualReset, bool bInitState, string lpName);

		/// <summary>
		/// シグナル状態にする
		/// </summary>
		/// <param name="hEvent">CreateEventが返すハンドルが指定できる</param>
		/// <returns>成功した場合はゼロ以外の値が返り、失敗した場合は0が返る</returns>
		[DllImport("kernel32.dll")]
		public static extern bool SetEvent(IntPtr hEvent);

		/// <summary>
		/// 非シグナル状態にする
		/// </summary>
		/// <param name="hEvent">CreateEventが返すハンドルが指定できる</param>
		/// <returns>成功した場合はゼロ以外の値が返り、失敗した場合は0が返る</returns>
		[DllImport("kernel32.dll")]
		public static extern bool ResetEvent(IntPtr hEvent);

		/// <summary>
		/// 特定のタイムアウト間隔または待機ハンドルの1つに信号が送られるまで現在のスレッドを待機させます
		/// </summary>
		/// <param name="handle">オブジェクトへのハンドル</param>
		/// <param name="milliseconds">タイムアウト間隔をミリ秒単位で指定、タイムアウトを永久にする場合はINFINITEを指定する</param>
		/// <returns></returns>
		[DllImport("kernel32", SetLastError = true, ExactSpelling = true)]
		public static extern int WaitForSingleObject(IntPtr handle, int milliseconds);

		#endregion

		/// <summary>
		/// Shows the modal password dialog. It returns true with the entered text only when OK is
		/// pressed; otherwise it returns false with an empty password, and that includes when an
		/// exception occurs.
		/// </summary>
		public static bool InputPassword(out String password)
		{
			bool ret = false;
			FormPassword form = null;
			password = "";
			try
			{
				form = new FormPassword();
				form.Text = "管理者パスワードを入力";
				DialogResult res = form.ShowDialog();
				if (res == DialogResult.OK)
				{
					password = form.InputPassword;
					ret = true;
				}
			}
			catch (Exception e)
			{
				Debug.WriteLine(e.StackTrace);
			}
			finally
			{
				// Dispose runs on every path, because a form shown with ShowDialog is not disposed
				// when it closes.
				if (null != form)
				{
					form.Dispose();
				}
			}
			return ret;
		}

		/// <summary>
		/// Writes buffer to filepath as UTF-8 text. The text is encrypted under the given password,
		/// or under a generated one when the password is empty. Returns false if anything throws,
		/// and a null password is one such case.
		/// </summary>
		public static bool SaveInfoData(byte[] buffer, int buffersize, string filepath, string password)
		{
			bool ret = false;
			string passwd = "";
			try
			{
				CDataFile datafile = new CDataFile();
				string createtime = CFileUtil.getCreateTime(datafile);
				datafile.AppVersion = CFileUtil.VERSION;
				if (password.Length > 0)
				{
					passwd = password;
					datafile.PasswordExists = true;
				}
				else
				{
					int rndvalue;
					using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
					{
						byte[] rndbytes = new byte[4];
						rng.GetBytes(rndbytes);
						// Four random bytes read as an unsigned value and taken mod 1024 give a
						// number from 0 to 1023; for example, 5000 becomes 904.
						rndvalue = (int)(BitConverter.ToUInt32(rndbytes, 0) % 1024);
					}
					// The generated password is the creation time, the version and that number,
					// joined by hyphens.
					passwd = datafile.CreateTime.ToString(CFileUtil.DATETIMEFORMAT) + "-" + CFileUtil.VERSION + "-" + rndvalue;
					datafile.PasswordExists = false;
				}
				// With a user password, only the check value from getPasswordCheck is stored,
				// never the password itself; without one, the generated password is stored. Either
				// value is encrypted with the createtime string, so reading it back needs nothing
				// but the file.
				datafile.EncryptedKey = CDESTools.EncryptString(datafile.PasswordExists ? CFileUtil.getPasswordCheck(datafile, createtime, passwd) : passwd, createtime);
				string buf = Encoding.UTF8.GetString(buffer);
				// The payload key is the passwd chosen above. LoadInfoData gets it back either
				// from the user or from EncryptedKey.
				datafile.ZalnetecData = CDESTools.EncryptString(buf, passwd);

				CFileUtil.saveXML(filepath, datafile);

				ret = true;

			}
			catch (Exception)
			{
			}
			return ret;
		}

		/// <summary>
		/// Returns 1 if the file needs a password and 0 if it does not. It returns CHECK_ERROR (-1)
		/// for a missing file, a file that fails to load, or any exception.
		/// </summary>
		public static int CheckPasswdLockedFile(string filepath)
		{
			int result = CHECK_ERROR;
			try
			{
				if (!System.IO.File.Exists(filepath))
				{
					return result;
				}
				CDataFile datafile = CFileUtil.loadXML(filepath);
				if (null == datafile)
				{
					return result;
				}
				string createtime = CFileUtil.getCreateTime(datafile);
				// If decrypting EncryptedKey throws, the catch returns -1 instead of 0 or 1.
				string passwd = CDESTools.DecryptString(datafile.EncryptedKey, createtime);
				if (datafile.PasswordExists)
				{
					return 1;	//パスワードロックしてあるのでPWが必要
				}
				else
				{
					return 0; //パスワードロックしていないのでPWは不要
				}
			}
			catch (Exception)
			{
			}
			return result;
		}

		/// <summary>
		/// Returns the number of restored bytes in buffer. It returns 0 with buffer null for a
		/// missing file, a failed load, a wrong password or any exception. An empty stored payload
		/// also gives 0.
		/// </summary>
		public static int LoadInfoData(out byte[] buffer, string filepath, string password)
		{
			int rsize = 0;
			buffer = null;
			try
			{
				if (!System.IO.File.Exists(filepath))
				{
					return rsize;
				}
				CDataFile datafile = CFileUtil.loadXML(filepath);
				if (null == datafile)
				{
					return rsize;
				}
				string createtime = CFileUtil.getCreateTime(datafile);
				string passwd = CDESTools.DecryptString(datafile.EncryptedKey, createtime);
				// For a locked file, the entered password is turned into a check value the same
				// way SaveInfoData did and compared with the stored one. A mismatch stops the load
				// before the payload is decrypted.
				if ((datafile.PasswordExists) && (!CFileUtil.getPasswordCheck(datafile, createtime, password).Equals(passwd)))
				{
					return rsize;
				}
				// A locked file's payload was encrypted with the user's password; an unlocked one
				// was encrypted with the generated password just recovered from EncryptedKey.
				string torestore = CDESTools.DecryptString(datafile.ZalnetecData, datafile.PasswordExists ? password : passwd);
				buffer = Encoding.UTF8.GetBytes(torestore);
				if (null == buffer)
				{
					return rsize;
				}
				rsize = buffer.Length;
			}
			catch (Exception)
			{
			}

			return rsize;
		}

		public static bool CrawlNasCgi(int nID, string lpstrVer, string lpstrHostName, string lpstrUser, string lpstrPasswd, CrawlProgress ProgressFunc, CrawlFinish FinishFunc, IntPtr lpData, IntPtr hCancelEvent)
		{
			// Passes IntPtr.Zero for both callback pointers.
			return CrawlNasCgi(nID, lpstrVer, lpstrHostName, lpstrUser, lpstrPasswd, ProgressFunc, FinishFunc, IntPtr.Zero, IntPtr.Zero, lpData, hCancelEvent);
		}

		/// <summary>
		/// nID picks the crawler form: 0 is HDLGT, 1 is TSH, 2 is TSX, and any other value does
		/// nothing. Returns false only when the host cannot form a URI; otherwise it returns true
		/// as soon as the form is shown, before any crawling finishes.
		/// </summary>
		public static bool CrawlNasCgi(int nID, string lpstrVer, string lpstrHostName, string lpstrUser, string lpstrPasswd, CrawlProgress ProgressFunc, CrawlFinish FinishFunc, IntPtr cbprogfuncptr, IntPtr cbfuncptr, IntPtr lpData, IntPtr hCancelEvent)
		{
			Xml.CXmlZalnetec zalnetecinfo = null;
			Uri baseuri = null;
			try
			{
				// A host name that does not yield a valid URI throws here; the user sees an error
				// box and the method returns false before the cache is touched.
				baseuri = new Uri("http://" + lpstrHostName + "/");
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.StackTrace);
				MessageBox.Show("無効なホスト名です", "ホスト名エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			//キャッシュファイル削除
			CDeleteCache.DeleteCache();

			switch (nID)
			{
				case 0:
					DoCrawlerHDLGT(lpstrVer, lpstrUser, lpstrPasswd, ref zalnetecinfo, baseuri, ProgressFunc, FinishFunc, cbprogfuncptr, cbfuncptr, lpData, hCancelEvent);
					break;
				case 1:
					DoCrawlerTSH(lpstrVer, lpstrUser, lpstrPasswd, ref zalnetecinfo, baseuri, ProgressFunc, FinishFunc, cbprogfuncptr, cbfuncptr, lpData, hCancelEvent);
					break;
				case 2:
					DoCrawlerTSX(lpstrVer, lpstrUser, lpstrPasswd, ref zalnetecinfo, baseuri, ProgressFunc, FinishFunc, cbprogfuncptr, cbfuncptr, lpData, hCancelEvent);
					break;
				default:
					break;
			}

			return true;
		}

		/// <summary>
		/// Copies the crawl settings onto a new form and shows it non-modally, so this returns at
		/// once and the form stays open after the call. Exceptions are only logged.
		/// </summary>
		private static void DoCrawlerTSH(string lpstrVer, string username, string password, ref Xml.CXmlZalnetec zalnetecinfo, Uri baseuri, CrawlProgress hProgress, CrawlFinish hFinish, IntPtr cbprogfuncptr, IntPtr cbfuncptr, IntPtr lpData, IntPtr hCancel)
		{
			FormCrawlerTSH form = null;

			try
			{
				form = new FormCrawlerTSH();
				form.VersionList = lpstrVer;
				form.BaseUri = baseuri;
				form.AdminName = username;
				form.AdminPassword = password;
				form.HandleProgress = hProgress;
				form.HandleFinish = hFinish;
				form.cbprogfuncptr = cbprogfuncptr;
				form.cbfuncptr = cbfuncptr;
				form.lpData = lpData;
				form.hCancel = hCancel;
				form.Show();
			}
			catch (Exception e)
			{
				Debug.WriteLine(e.StackTrace);
			}
		}

		/// <summary>
		/// Same hand-off as DoCrawlerTSH, but to the TSX form.
		/// </summary>
		private static void DoCrawlerTSX(string lpstrVer, string username, string password, ref Xml.CXmlZalnetec zalnetecinfo, Uri baseuri, CrawlProgress hProgress, CrawlFinish hFinish, IntPtr cbprogfuncptr, IntPtr cbfuncptr, IntPtr lpData, IntPtr hCancel)
		{
			FormCrawlerTSX form = null;

			try
			{
				form = new FormCrawlerTSX();
				form.VersionList = lpstrVer;
				form.BaseUri = baseuri;
				form.AdminName = username;
				form.AdminPassword = password;
				form.HandleProgress = hProgress;
				form.HandleFinish = hFinish;
				form.cbprogfuncptr = cbprogfuncptr;
				form.cbfuncptr = cbfuncptr;
				form.lpData = lpData;
				form.hCancel = hCancel;
				form.Show();
			}
			catch (Exception e)
			{
				Debug.WriteLine(e.StackTrace);
			}
		}

		/// <summary>
		/// Same hand-off as DoCrawlerTSH, but to the HDLGT form.
		/// </summary>
		private static void DoCrawlerHDLGT(string lpstrVer, string username, string password, ref Xml.CXmlZalnetec zalnetecinfo, Uri baseuri, CrawlProgress hProgress, CrawlFinish hFinish, IntPtr cbprogfuncptr, IntPtr cbfuncptr, IntPtr lpData, IntPtr hCancel)
		{
			FormCrawlerHDLGT form = null;

			try
			{
				form = new FormCrawlerHDLGT();
				form.VersionList = lpstrVer;
				form.BaseUri = baseuri;
				form.AdminName = username;
				form.AdminPassword = password;
				form.HandleProgress = hProgress;
				form.HandleFinish = hFinish;
				form.cbprogfuncptr = cbprogfuncptr;
				form.cbfuncptr = cbfuncptr;
				form.lpData = lpData;
				form.hCancel = hCancel;
				form.Show();
			}
			catch (Exception e)
			{
				Debug.WriteLine(e.StackTrace);
			}
		}

		/// <summary>
		/// Stamps the current time and CRAWLER_VERSION on the collected settings and clears the
		/// AppleNetwork, Replication, WakeupOnLan, ISSService and Backup parts. A null argument is
		/// ignored.
		/// </summary>
		public static void DoMask(Xml.CXmlZalnetec zalnetecinfo)
		{
			try
			{
				if (null == zalnetecinfo)
				{
					return;
				}
				zalnetecinfo.UpdateTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
				zalnetecinfo.versionInfo = CRestoreLib.CRAWLER_VERSION;
				// Each parent is checked first, so a missing NetworkInfo, TcpipInfo, LanInfo or
				// SystemInfo simply skips that part.
				if (null != zalnetecinfo.NetworkInfo)
				{
					if (null != zalnetecinfo.NetworkInfo.AppleNetwork)
					{
						zalnetecinfo.NetworkInfo.AppleNetwork = null;
					}
					if (null != zalnetecinfo.NetworkInfo.Replication)
					{
						zalnetecinfo.NetworkInfo.Replication = null;
					}
					if (null != zalnetecinfo.NetworkInfo.TcpipInfo)
					{
						if (null != zalnetecinfo.NetworkInfo.TcpipInfo.LanInfo)
						{
							zalnetecinfo.NetworkInfo.TcpipInfo.LanInfo.WakeupOnLan = null;
						}
					}
				}
				if (null != zalnetecinfo.SystemInfo)
				{
					if (null != zalnetecinfo.SystemInfo.ISSService)
					{
						zalnetecinfo.SystemInfo.ISSService = null;
					}
				}
				zalnetecinfo.Backup = null;
			}
			catch (Exception)
			{ 
			}
		}
	}
}
