/*
 * Holds one serializable copy job (a source share, a destination share and a list of folder paths)
 * and copies each listed folder from one UNC share to the other. LoginSource and LoginDestination
 * register the stored credentials for \\host through the Windows networking API, and CopyFiles
 * then reads and writes through \\host\share paths that depend on those connections.
 * CreateCopylist fills DirectoryList. CopyFiles walks that list, builds the same relative path on
 * both sides and copies the whole tree recursively, recording RUN, SUCCESS or ERROR on each item
 * as it goes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;

namespace RestoreLib
{
    [XmlRoot("copydirectory")]
    public class CCopyController
    {
        [DllImport("mpr.dll")]
        private static extern int WNetAddConnection3(IntPtr hWndOwner, ref NETRESOURCE lpNetResource, string lpPassword, string lpUserName, int dwFlags);

        [DllImport("mpr.dll")]
        private static extern int WNetGetLastError(ref int lpError, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpErrorBuf, int nErrorBufSize, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpNameBuf, int nNameBufSize);

        /// <summary>
        /// Supplies the host and credentials for LoginSource and the host and share for the read
        /// side of every UNC path in CopyFiles.
        /// </summary>
        [XmlElement("source")]
        public CCopyShare Source = new CCopyShare();
        [XmlElement("destination")]
        public CCopyShare Destination = new CCopyShare();
        [XmlElement("directorylist")]
        public List<CCopyDirectoryItem> DirectoryList = new List<CCopyDirectoryItem>();

        /// <summary>
        /// Registers the Source credentials for \\HostName with no local drive letter and no
        /// provider. It returns the WNetAddConnection3 result unchanged: 0 means success and any
        /// other value is a Windows error code, which the caller has to check.
        /// </summary>
        public int LoginSource()
        {
            NETRESOURCE nr;
            nr = new NETRESOURCE();
            // 1 is the disk resource type.
            nr.dwType = 1;
            nr.lpLocalName = null;
            nr.lpRemoteName = "\\\\" + Source.HostName;
            nr.lpProvider = null;
            int ret = WNetAddConnection3(IntPtr.Zero, ref nr, Source.UserPassword, Source.UserName, 0);

            return ret;
        }

        /// <summary>
        /// Same as LoginSource, but uses the Destination host and credentials.
        /// </summary>
        public int LoginDestination()
        {
            NETRESOURCE nr;
            nr = new NETRESOURCE();
            nr.dwType = 1;
            nr.lpLocalName = null;
            nr.lpRemoteName = "\\\\" + Destination.HostName;
            nr.lpProvider = null;
            int ret = WNetAddConnection3(IntPtr.Zero, ref nr, Destination.UserPassword, Destination.UserName, 0);

            return ret;
        }

        /// <summary>
        /// Replaces the list rather than adding to it. Each string becomes one item whose path is
        /// relative to both shares. It always returns true, and a null array throws.
        /// </summary>
        public bool CreateCopylist(string[] copylist)
        {
            DirectoryList.Clear();
            for (int i = 0; i < copylist.Length; i++)
            {
                DirectoryList.Add(new CCopyDirectoryItem(copylist[i]));
            }
            return true;
        }

        /// <summary>
        /// DirectoryListの各フォルダを、転送元の共有から転送先の共有の同じパスへコピーします。
        /// 失敗したフォルダはERRORにして次へ進み、すべて成功したときだけtrueを返します。
        /// </summary>
        public bool CopyFiles()
        {
            // ret becomes false after the first failure and stays false. A failed folder does not
            // stop the folders after it.
            bool ret = true;
            foreach (CCopyDirectoryItem item in DirectoryList)
            {
                item.State = CCopyDirectoryItem.COPYSTATE.RUN;
                try
                {
                    // Example: with source host A, share S and item path dir1\sub, the source is
                    // \\A\S\dir1\sub. The destination uses the same item path under its own host
                    // and share.
                    CopyDirectory("\\\\" + Source.HostName + "\\" + Source.ShareName + "\\" + item.Path,
                        "\\\\" + Destination.HostName + "\\" + Destination.ShareName + "\\" + item.Path);
                    item.State = CCopyDirectoryItem.COPYSTATE.SUCCESS;
                }
                catch (Exception)
                {
                    // Any exception, including one raised partway through a tree, lands here.
                    // Files already copied for this item stay in place.
                    item.State = CCopyDirectoryItem.COPYSTATE.ERROR;
                    ret = false;
                }
            }
            return ret;
        }

        // フォルダをファイル・サブフォルダごとコピーする
        private static void CopyDirectory(string source, string destination)
        {
            // Both listings are read before the destination is created, so a missing source folder
            // throws before anything is written.
            string[] files = Directory.GetFiles(source);
            string[] directories = Directory.GetDirectories(source);
            Directory.CreateDirectory(destination);
            foreach (string file in files)
            {
                // Passing true overwrites a destination file of the same name.
                File.Copy(file, Path.Combine(destination, Path.GetFileName(file)), true);
            }
            foreach (string directory in directories)
            {
                // Each subfolder is copied under its own name, so the recursion is as deep as the
                // source tree.
                CopyDirectory(directory, Path.Combine(destination, Path.GetFileName(directory)));
            }
        }
    }
}
