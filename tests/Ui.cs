/*
 * Starts an in-process test server and runs each UI test on a thread of its own. The static
 * constructor runs once: it sets the config folder, starts the server on a free port and loads the
 * English texts. Run executes a body on an STA thread, and the helpers there pump messages, watch
 * for windows with a timer and reach into private fields and methods by reflection. A failure on
 * that thread or in a timer tick is kept in one shared field and thrown again by Run.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Telerik.WinControls.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalnoVo.Tests
{
    /// <summary>
    /// Runs a test on a UI thread of its own against the server replacement, started in-process on a
    /// free loopback port, with the user's data folder in a temporary one.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// The base URL that the started server reports.
        /// </summary>
        internal static readonly string Url;
        internal static readonly SoldaRexTexts EnglishTexts;
        /// <summary>
        /// The first exception from the test thread or a timer tick, cleared at each Run, because
        /// those exceptions would otherwise be lost.
        /// </summary>
        static Exception failure;

        static Ui()
        {
            // A fresh config folder name is set first, before the server starts or any texts load.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "ralnovo-" + Guid.NewGuid().ToString("N")));
            Url = PelnemexServer.Server.Start("http://127.0.0.1:" + FreePort() + "/officeConnect/",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data")).BaseUrl;
            EnglishTexts = new SoldaRexTexts(MsoLanguageID.msoLanguageIDEnglishUS);
        }

        internal static int FreePort()
        {
            // Port 0 lets the system choose a free port, which is freed again by Stop before the
            // server takes it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        internal static void Run(Action body)
        {
            failure = null;
            // Windows Forms needs an STA thread, and the forms are disposed on the thread that
            // made them, whether or not the body threw.
            var thread = new Thread(() =>
            {
                try { body(); }
                catch (Exception e) { failure = failure ?? e; }
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray()) form.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // Capture rethrows the first failure with its original stack trace.
            if (failure != null) ExceptionDispatchInfo.Capture(failure).Throw();
        }

        internal static void WaitFor(Func<bool> condition)
        {
            // DoEvents lets timers and form updates run during the wait, and after 20 seconds the
            // failed assertion ends the test.
            DateTime until = DateTime.Now.AddSeconds(20);
            while (!condition())
            {
                Assert.True(DateTime.Now < until, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Acts once on the next visible window that fits, then closes it if it is still open.
        /// </summary>
        internal static void WhenShown(Func<Form, bool> fits, Action<Form> act)
        {
            // A Windows Forms timer ticks on this thread only while messages are pumped, in
            // WaitFor or in a modal dialog's own loop.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && fits(f));
                if (form == null) return;
                // The timer is disposed before acting, so it acts on one window only.
                timer.Dispose();
                try { act(form); }
                catch (Exception ex) { failure = failure ?? ex; }
                if (!form.IsDisposed && form.Visible) form.Close();
            };
            timer.Start();
        }

        /// <summary>
        /// The caption and text of the next message box that the action shows.
        /// </summary>
        internal static string MessageBoxAfter(Action action)
        {
            string shown = null;
            // The box's form type and its private text field are found by name, and the result
            // reads caption, colon, text.
            WhenShown(f => f.GetType().Name == "MessageBoxForm", f =>
                shown = f.Text + ": " + f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
            // The watch is set up before the action, because the box may be modal and block until
            // the timer closes it.
            action();
            WaitFor(() => shown != null);
            return shown;
        }

        /// <summary>
        /// A start with the test server saved as the selected one, as the user left it.
        /// </summary>
        internal static SoldaRex Start(SoldaRexOptions options = SoldaRexOptions.All)
        {
            // The string form of a fresh UserPreferences is used as a path, and that file is
            // deleted so no earlier test's saved state remains.
            File.Delete(new UserPreferences().ToString());
            var first = new SoldaRex(OfficeComponent.Word, EnglishTexts, options);
            Assert.True(first.ConnectServer(Url));
            first.UserPreferences.Save();
            // A second instance, so the test starts from the saved preferences and not from the
            // live connection.
            return new SoldaRex(OfficeComponent.Word, EnglishTexts, options);
        }

        internal static SearchForm Show(SoldaRex soldaRex)
        {
            soldaRex.Search();
            var form = Field<SearchForm>(soldaRex, "searchForm");
            // The form is ready once the grid has columns.
            WaitFor(() => Grid(form).Columns.Count > 0);
            return form;
        }

        internal static void Search(SearchForm form, string words, string status)
        {
            Find<TextBox>(form, "searchTextBox").Text = words;
            Find<RadButton>(form, "searchButton").PerformClick();
            // Status text is compared by prefix, so counts after the expected words do not matter.
            WaitFor(() => Status(form).StartsWith(status));
        }

        internal static T Field<T>(object owner, string name)
        {
            // A private instance field of the runtime type, read by name.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        internal static T Find<T>(Control root, string name) where T : Control
        {
            // The name must match exactly one control anywhere beneath root.
            return (T)root.Controls.Find(name, true).Single();
        }

        internal static RadGridView Grid(Control form)
        {
            return Find<RadGridView>(form, "gridView");
        }

        internal static DataGridView Inner(RadGridView grid)
        {
            // The RadGridView must hold exactly one inner DataGridView.
            return grid.Controls.OfType<DataGridView>().Single();
        }

        internal static string Status(SearchForm form)
        {
            // A null label text counts as empty, so StartsWith in Search works.
            return Field<RadLabelElement>(form, "statusLabel").Text ?? string.Empty;
        }

        internal static void SelectRows(SearchForm form, params int[] rows)
        {
            DataGridView grid = Inner(Grid(form));
            // The old selection is cleared, so only the given zero-based rows stay selected.
            grid.ClearSelection();
            foreach (int row in rows) grid.Rows[row].Selected = true;
        }

        internal static void Click(SearchForm form, string menuItem)
        {
            // menuItem names a private field of the form, not the item's caption.
            Field<ToolStripMenuItem>(form, menuItem).PerformClick();
        }

        internal static void Raise(Control control, string method, EventArgs args)
        {
            // The private method is found by name and by one parameter of the exact runtime type
            // of args, so the right overload is called.
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { args.GetType() }, null)
                .Invoke(control, new object[] { args });
        }
    }
}
