using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace RestoreLib.Tests
{
    /// <summary>
    /// Runs library code on a thread of its own with a WinForms message loop, as the native caller
    /// does, and answers the dialogs it opens.
    /// </summary>
    internal static class UiThread
    {
        public static T Run<T>(Func<T> body)
        {
            T result = default(T);
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    result = body();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!thread.Join(TimeSpan.FromSeconds(120)))
                throw new TimeoutException("the UI thread did not finish");
            if (error != null)
                throw new Exception("UI thread failed", error);
            return result;
        }

        /// <summary>
        /// Answers each dialog the thread shows, in turn: every answer gets the dialog that is open
        /// when it runs. Returns the titles of the dialogs answered.
        /// </summary>
        public static System.Collections.Generic.List<string> AnswerDialogs(params Action<Form>[] answers)
        {
            var seen = new System.Collections.Generic.List<string>();
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            int next = 0;
            Form last = null;
            timer.Tick += delegate
            {
                Form open = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (open == null || open == last || next >= answers.Length)
                    return;
                last = open;
                seen.Add(open.Text);
                answers[next++](open);
            };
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
