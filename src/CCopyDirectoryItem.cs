/*
 * Holds one folder path and its copy state in a form XmlSerializer can read and write as a
 * directory element, and maps a state to a Japanese display text for the UI.
 */
using System.Xml.Serialization;

namespace RestoreLib
{
    /// <summary>
    /// 転送するフォルダ情報を管理します。
    /// </summary>
    [XmlRoot("directory")]
    public class CCopyDirectoryItem
    {
        /// <summary>
        /// XmlSerializer writes these values by their names, such as READY or SUCCESS, not by their
        /// numbers.
        /// </summary>
        public enum COPYSTATE
        {
            ERROR = -1,
            READY = 0,
            RUN = 1,
            SUCCESS = 2,
        }

        /// <summary>
        /// Needed by XmlSerializer. State still starts as READY here, because READY is the enum's
        /// zero value.
        /// </summary>
        public CCopyDirectoryItem()
        {
        }

        public CCopyDirectoryItem(string path)
        {
            Path = path;
            State = COPYSTATE.READY;
        }

        [XmlElement("path")]
        public string Path;

        [XmlElement("state")]
        public COPYSTATE State;

        /// <summary>
        /// ステータスの意味を返します。ただし、日本語版のみとなります。
        /// </summary>
        /// <returns></returns>
        public static string GetStateMessage(COPYSTATE state)
        {
            // The switch starts from the READY text, so READY and any undefined number fall
            // through to it; for example, (COPYSTATE)7 returns the same text as READY.
            string message = "未処理";
            switch (state)
            {
                case COPYSTATE.ERROR:
                    message = "エラー";
                    break;
                case COPYSTATE.RUN:
                    message = "処理中";
                    break;
                case COPYSTATE.SUCCESS:
                    message = "処理済";
                    break;
            }

            return message;
        }
    }
}
