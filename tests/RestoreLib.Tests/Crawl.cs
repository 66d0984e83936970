using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RestoreLib.Xml;

namespace RestoreLib.Tests
{
    /// <summary>
    /// One crawl through CRestoreLib.CrawlNasCgi, as the native caller runs it: on a thread with a
    /// message loop, with progress and finish callbacks and a cancel event.
    /// </summary>
    internal sealed class Crawl
    {
        public int Result = -1;
        public CXmlZalnetec Model;
        public readonly List<int> Progress = new List<int>();
        public bool Started;
        public List<string> Dialogs;

        public static Crawl Run(int id, string versions, string host, string password, bool cancelled = false, params Action<Form>[] dialogs)
        {
            Crawl crawl = new Crawl();
            UiThread.Run(() =>
            {
                crawl.Dialogs = UiThread.AnswerDialogs(dialogs);
                IntPtr cancel = CRestoreLib.CreateEvent(IntPtr.Zero, true, false, null);
                if (cancelled)
                    CRestoreLib.SetEvent(cancel);
                CrawlProgress progress = (value, cfunc, data) => crawl.Progress.Add(value);
                CrawlFinish finish = (result, model, cfunc, data) =>
                {
                    crawl.Result = result;
                    crawl.Model = model;
                    Application.ExitThread();
                };
                // The caller's message loop is already running when it asks for a crawl.
                Timer start = new Timer { Interval = 1 };
                start.Tick += delegate
                {
                    start.Dispose();
                    crawl.Started = CRestoreLib.CrawlNasCgi(id, versions, host, "admin", password, progress, finish, IntPtr.Zero, cancel);
                    if (!crawl.Started)
                        Application.ExitThread();
                };
                start.Start();
                Application.Run();
                return 0;
            });
            return crawl;
        }
    }
}
