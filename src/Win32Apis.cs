/*
 * Declares the callback delegate types that native code calls during a crawl, marshalled as cdecl
 * function pointers, and a NETRESOURCE struct for share operations. A delegate passed to native
 * code must stay referenced on the managed side for as long as it may be called, or the garbage
 * collector can reclaim it.
 */
using System.Runtime.InteropServices;
using System;
using System.Windows.Forms;

namespace RestoreLib
{
    /// <summary>
    /// クロールの終了時コールバック
    /// </summary>
    /// <param name="resultcode">エラーコード/0=正常終了/0以外=エラー</param>
    /// <param name="zalnetecinfo">取得したZALNETECの情報</param>
    /// <param name="cfunc">クロール中にcppのデリゲート変数を保持するためのポインタ</param>
    /// <param name="lpData">クロール開始時引数</param>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void CrawlFinish(
        int resultcode,
        RestoreLib.Xml.CXmlZalnetec zalnetecinfo,
        IntPtr cfunc,
        IntPtr lpData );

    /// <summary>
    /// クロールの処理中コールバック
    /// </summary>
    /// <param name="value">0に近いほど開始、100に近いほど終了の目安</param>
    /// <param name="cfunc">クロール中にcppのデリゲート変数を保持するためのポインタ</param>
    /// <param name="lpData">クロール開始時引数</param>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void CrawlProgress(
        int value,
        IntPtr cfunc,
        IntPtr lpData );

    /*
     * 共有フォルダ操作
     */
    public struct NETRESOURCE
    {
        /// <summary>
        /// Keep the fields in this order, because the struct is laid out sequentially for interop.
        /// Its strings marshal as ANSI, since no CharSet is given.
        /// </summary>
        public Int32 dwScope;
        public Int32 dwType;
        public Int32 dwDisplayType;
        public Int32 dwUsage;
        public string lpLocalName;
        public string lpRemoteName;
        public string lpComment;
        public string lpProvider;
    }
}
