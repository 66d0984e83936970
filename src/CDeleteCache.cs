/*
 * Empties the WinINet URL cache. It walks every entry with FindFirstUrlCacheEntry and
 * FindNextUrlCacheEntry and passes each entry's source URL to DeleteUrlCacheEntry. One unmanaged
 * buffer holds the current entry record. Its size comes from a first call made with no buffer, and
 * it grows whenever a later call reports ERROR_INSUFFICIENT_BUFFER. The finally block releases
 * both the enumeration handle and the buffer. Any exception goes to the debug output and is not
 * passed to the caller.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace RestoreLib
{
    /// <summary>
    /// ブラウザ(WinINet)のキャッシュファイルを削除します
    /// </summary>
    public class CDeleteCache
    {
        /// <summary>
        /// Win32 error code the enumeration functions set when the supplied buffer is too small for
        /// the entry record. In that case they write the required byte count back through the size
        /// argument.
        /// </summary>
        private const int ERROR_INSUFFICIENT_BUFFER = 122;

        /// <summary>
        /// INTERNET_CACHE_ENTRY_INFO構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct INTERNET_CACHE_ENTRY_INFO
        {
            /// <summary>
            /// Field order and sizes must match the native INTERNET_CACHE_ENTRY_INFO layout,
            /// because Marshal.PtrToStructure copies this head of the record straight from the
            /// buffer.
            /// </summary>
            public int dwStructSize;
            /// <summary>
            /// Address of the ANSI URL string. DeleteCache hands this pointer unchanged to
            /// DeleteUrlCacheEntry, which is why that import takes an IntPtr rather than a string.
            /// </summary>
            public IntPtr lpszSourceUrlName;
            public IntPtr lpszLocalFileName;
            public int CacheEntryType;
            public int dwUseCount;
            public int dwHitRate;
            public int dwSizeLow;
            public int dwSizeHigh;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastModifiedTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME ExpireTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastAccessTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastSyncTime;
            public IntPtr lpHeaderInfo;
            public int dwHeaderInfoSize;
            public IntPtr lpszFileExtension;
            public int dwExemptDelta;
        }

        /// <summary>
        /// The explicit A entry points match CharSet.Ansi, so the search pattern and the URL
        /// pointer are treated as single-byte strings.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Ansi, EntryPoint = "FindFirstUrlCacheEntryA")]
        private static extern IntPtr FindFirstUrlCacheEntry(string lpszUrlSearchPattern, IntPtr lpFirstCacheEntryInfo, ref int lpdwFirstCacheEntryInfoBufferSize);

        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Ansi, EntryPoint = "FindNextUrlCacheEntryA")]
        private static extern bool FindNextUrlCacheEntry(IntPtr hEnumHandle, IntPtr lpNextCacheEntryInfo, ref int lpdwNextCacheEntryInfoBufferSize);

        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Ansi, EntryPoint = "DeleteUrlCacheEntryA")]
        private static extern bool DeleteUrlCacheEntry(IntPtr lpszUrlName);

        /// <summary>
        /// Closes the handle returned by FindFirstUrlCacheEntry. DeleteCache calls it only when
        /// hEnum is non-zero.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool FindCloseUrlCache(IntPtr hEnumHandle);

        /// <summary>
        /// URLキャッシュのエントリをすべて削除します
        /// </summary>
        public static void DeleteCache()
        {
            // hEnum and buffer start at zero so the finally block can tell which resources were
            // actually acquired.
            IntPtr hEnum = IntPtr.Zero;
            IntPtr buffer = IntPtr.Zero;
            // capacity is the allocated size of buffer. size is the in/out argument: the API reads
            // it as the space available and overwrites it with the size it needed.
            int capacity = 0;
            int size = 0;
            try
            {
                // 必要なバッファサイズを取得する
                hEnum = FindFirstUrlCacheEntry(null, IntPtr.Zero, ref size);
                // A zero handle together with ERROR_INSUFFICIENT_BUFFER is the expected result of
                // the sizing call. Any other error ends the method before anything is allocated.
                if (hEnum == IntPtr.Zero && Marshal.GetLastWin32Error() != ERROR_INSUFFICIENT_BUFFER)
                {
                    // キャッシュが無い(ERROR_NO_MORE_ITEMS)
                    return;
                }
                // Example: if the sizing call reports 512 in size, a 512-byte buffer is allocated
                // and the same call is repeated to read the first entry into it.
                capacity = size;
                buffer = Marshal.AllocHGlobal(capacity);
                hEnum = FindFirstUrlCacheEntry(null, buffer, ref size);
                // Each pass deletes the entry currently in buffer, then loads the next one into
                // the same buffer. The loop ends when a fetch fails with an error other than a
                // too-small buffer, or fails again after the buffer has grown.
                while (hEnum != IntPtr.Zero)
                {
                    INTERNET_CACHE_ENTRY_INFO entry = (INTERNET_CACHE_ENTRY_INFO)Marshal.PtrToStructure(buffer, typeof(INTERNET_CACHE_ENTRY_INFO));
                    // The return value is not checked, so an entry that cannot be deleted is
                    // skipped and the enumeration continues.
                    DeleteUrlCacheEntry(entry.lpszSourceUrlName);

                    // 次のエントリ
                    size = capacity;
                    // size was just reset to capacity. A failure with ERROR_INSUFFICIENT_BUFFER
                    // therefore means the next record is larger than any seen so far, and size now
                    // holds its length.
                    if (!FindNextUrlCacheEntry(hEnum, buffer, ref size))
                    {
                        if (Marshal.GetLastWin32Error() != ERROR_INSUFFICIENT_BUFFER)
                        {
                            // ERROR_NO_MORE_ITEMS
                            break;
                        }
                        // Example: with capacity 512 and a next entry that needs 700 bytes, size
                        // becomes 700, the buffer grows to 700 and the fetch is retried once.
                        // capacity never shrinks, so later smaller entries reuse the larger
                        // buffer.
                        capacity = size;
                        buffer = Marshal.ReAllocHGlobal(buffer, (IntPtr)capacity);
                        // A second failure after growing ends the loop rather than retrying again.
                        if (!FindNextUrlCacheEntry(hEnum, buffer, ref size))
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are only written to the debug output, so DeleteCache returns normally
                // in every case.
                Debug.WriteLine(e.StackTrace);
            }
            finally
            {
                // Each release is skipped while its value is still zero, as after the early
                // return, where neither the handle nor the buffer exists.
                if (hEnum != IntPtr.Zero)
                {
                    FindCloseUrlCache(hEnum);
                }
                if (buffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(buffer);
                }
            }
        }
    }
}
