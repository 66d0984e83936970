/*
 * Extends the WinForms WebBrowser so that a page can be loaded synchronously. navigateAndWait
 * starts a navigation, then pumps the message loop until OnDocumentCompleted marks the top-level
 * document as loaded or TimeOut passes. The done field is the state shared between that wait loop
 * and the override. Script error dialogs and new windows are suppressed, so nothing pops up during
 * the wait.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Security.Policy;
using System.Diagnostics;

namespace RestoreLib
{
    public class CStealthBrowser : WebBrowser
    {
        /// <summary>
        /// The timeOut initializer reads this once per instance, so changing it affects only
        /// browsers created afterwards.
        /// </summary>
        public static int DEFAULT_TIMEOUT = 30; // default 30 sec
        public TimeSpan TimeOut
        {
            get
            {
                return timeOut;
            }
            set
            {
                timeOut = value;
            }
        }
        TimeSpan timeOut = new TimeSpan(0, 0, DEFAULT_TIMEOUT);
        bool done;

        public CStealthBrowser()
        {
            base.ScriptErrorsSuppressed = true;
        }

        protected override void OnDocumentCompleted(WebBrowserDocumentCompletedEventArgs e)
        {
            // Frames raise this event with their own URL. Only the main document's completion ends
            // the wait and reaches subscribers.
            if (e.Url == base.Url)
            {
                done = true;
                base.OnDocumentCompleted(e);
            }
        }

        protected override void OnNewWindow(CancelEventArgs e)
        {
            // Every popup is refused, and base is not called, so NewWindow subscribers never see
            // the request.
            e.Cancel = true;
        }

        public bool navigateAndWait(string url)
        {
            try
            {
                // If Navigate throws, the stack trace is printed and the method returns false
                // without waiting.
                base.Navigate(url);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
                return false;
            }
            done = false;
            DateTime to = DateTime.Now;
            // Application.DoEvents lets the browser deliver its events on this thread, and other
            // UI handlers may also run during the wait. With the default timeout, the method
            // returns false once more than 30 seconds pass without completion.
            while (!done)
            {
                if (DateTime.Now - to > TimeOut)
                {
                    return false;
                }
                Application.DoEvents();
            }
            return true;
        }

        public bool navigateAndWait(
            string url,
            string targetframename,
            byte[] postdata,
            string additionalheader )
        {
            try
            {
                // This uses the same wait as the single-argument overload, for a navigation that
                // names a target frame, sends postdata and adds headers.
                base.Navigate(url, targetframename, postdata, additionalheader);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
                return false;
            }
            done = false;
            DateTime to = DateTime.Now;
            while (!done)
            {
                if (DateTime.Now - to > TimeOut)
                {
                    return false;
                }
                Application.DoEvents();
            }
            return true;
        }
    }
}
