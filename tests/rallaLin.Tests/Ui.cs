using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace rallaLin.Tests
{
    /// <summary>
    /// Runs every test's Windows Forms work on one STA thread, and plays the user: an action
    /// registered with When runs on the next form of its type once that form shows, inside the
    /// modal loop that shows it.
    /// </summary>
    internal static class Ui
    {
        private static readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();

        static Ui()
        {
            var thread = new Thread(() =>
            {
                foreach (var action in Queue.GetConsumingEnumerable()) action();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// The first failure of a When action, which closes that action's form.
        /// </summary>
        private static ExceptionDispatchInfo failure;

        /// <summary>
        /// Set when a test left a window waiting for input: later tests then fail at once.
        /// </summary>
        private static bool blocked;

        public static void Run(Action test)
        {
            if (blocked) throw new TimeoutException("An earlier test left a window open");
            failure = null;
            using (var done = new ManualResetEventSlim())
            {
                Queue.Add(() =>
                {
                    try { test(); }
                    catch (Exception e) { failure = failure ?? ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                });
                if (!done.Wait(TimeSpan.FromSeconds(60)))
                {
                    blocked = true;
                    throw new TimeoutException("A window waited for input for a minute");
                }
            }
            failure?.Throw();
        }

        public static void When<T>(Action<T> act, Func<T, bool> match = null) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (o, e) =>
            {
                var form = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible && (match == null || match(f)));
                if (form == null) return;
                timer.Dispose();
                try { act(form); }
                catch (Exception error)
                {
                    failure = failure ?? ExceptionDispatchInfo.Capture(error);
                    form.Close();
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Closes the next message box, telling that it showed.
        /// </summary>
        public static void CloseMessageBox(Action shown = null)
        {
            When<Form>(box => { shown?.Invoke(); box.Close(); }, f => f.GetType().Name == "MessageBoxForm");
        }

        /// <summary>
        /// Picks the file in the next file dialog.
        /// </summary>
        public static void ChooseFile(string path)
        {
            When<Form>(dialog =>
            {
                dialog.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                dialog.AcceptButton.PerformClick();
            }, f => f.GetType().Name == "DialogForm");
        }

        public static object Call(object target, string method, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        public static void Click(object form, string handler)
        {
            Call(form, handler, null, EventArgs.Empty);
        }

        public static string Base64(string file)
        {
            return Convert.ToBase64String(File.ReadAllBytes(file));
        }
    }
}
