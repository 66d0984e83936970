using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

// The tests share one UI thread (see UiThread), so they run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace RestoreLib.Tests
{
    /// <summary>
    /// Runs library code on one thread of its own with a WinForms message loop, as the native
    /// caller does, and answers the dialogs it opens. Mono's WinForms serves only the first thread
    /// that ran a message loop, so every test's UI work goes to that one thread.
    /// </summary>
    internal static class UiThread
    {
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static UiThread()
        {
            Thread thread = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static T Run<T>(Func<T> body)
        {
            T result = default(T);
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try
                {
                    result = body();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                done.Set();
            });
            if (!done.Wait(TimeSpan.FromSeconds(120)))
                throw new TimeoutException("the UI thread did not finish");
            if (error != null)
                throw new Exception("UI thread failed", error);
            return result;
        }

        /// <summary>
        /// Answers each dialog the thread shows, in turn: every answer gets the dialog that is open
        /// when it runs. Returns the titles of the dialogs answered.
        /// </summary>
        public static List<string> AnswerDialogs(params Action<Form>[] answers)
        {
            var seen = new List<string>();
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            int next = 0;
            Form last = null;
            timer.Tick += delegate
            {
                Form open = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (open == null || open == last)
                    return;
                last = open;
                seen.Add(open.Text);
                if (next == answers.Length - 1)
                    timer.Dispose();
                answers[next++](open);
            };
            if (answers.Length > 0)
                timer.Start();
            return seen;
        }

        /// <summary>Types into a FormPassword and presses OK.</summary>
        public static Action<Form> Type(string password)
        {
            return f =>
            {
                ((FormPassword)f).InputPassword = password;
                ((Button)f.AcceptButton).PerformClick();
            };
        }

        /// <summary>Presses the dialog's Cancel, or closes a message box with its only button.</summary>
        public static void Dismiss(Form f)
        {
            IButtonControl button = f.CancelButton ?? f.AcceptButton;
            if (button != null)
                button.PerformClick();
            else
                f.Controls.OfType<Button>().First().PerformClick();
        }
    }
}
