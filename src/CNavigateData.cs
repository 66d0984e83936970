using System;

namespace RestoreLib
{
    /// <summary>
    /// WebBrowser.Navigateに渡す遷移先の情報を管理します。
    /// Urlには"__CLOSE__"、"__RELOGIN__"の制御用マーカーも入ります。
    /// </summary>
    public class CNavigateData
    {
        /// <summary>
        /// 遷移先URL
        /// </summary>
        public string Url;

        /// <summary>
        /// 遷移先フレーム名
        /// </summary>
        public string Target;

        /// <summary>
        /// POSTデータ
        /// </summary>
        public byte[] PostData;

        /// <summary>
        /// 追加ヘッダ
        /// </summary>
        public string AddHeader;

        public CNavigateData()
        {
        }

        public CNavigateData(string url)
        {
            Url = url;
        }
    }
}
