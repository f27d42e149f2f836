/*
 * Drives the program's NetUpdate form from tests across an AppDomain boundary. AppRun creates a
 * domain whose configuration file is the one WriteConfig wrote, builds a Window inside it, and
 * forwards each query or action to it as a remote call. Window runs the form on its own STA
 * thread, and a 100 ms timer records and answers every other open form. Queries and clicks go
 * through form.Invoke, so controls are touched only on the form's thread, while recorded texts sit
 * in one locked list that the test thread polls. Dispose closes the form and waits for its thread
 * before unloading the domain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace NetBackOfficeUpdate.Tests
{
    /// <summary>
    /// Starts the NetUpdate window as the program does, in an AppDomain of its own whose .config is
    /// the given file (Mono reads the appSettings once a domain), and answers its message boxes:
    /// "No" to "Please Close Application", "Yes" to the others.
    /// </summary>
    public sealed class AppRun : IDisposable
    {
        readonly AppDomain domain;
        /// <summary>
        /// A proxy only: Window derives from MarshalByRefObject, so the object itself stays in the
        /// new domain.
        /// </summary>
        readonly Window window;

        public AppRun(string config)
        {
            // ApplicationBase is the test folder, so the new domain loads the same program and
            // test assemblies; only the configuration file differs.
            domain = AppDomain.CreateDomain("NetUpdate", null, new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = config
            });
            window = (Window)domain.CreateInstanceAndUnwrap(typeof(Window).Assembly.FullName, typeof(Window).FullName);
            // Returns once the form has shown, or throws after 60 seconds.
            window.Start();
        }

        /// <summary>
        /// Writes the five appSettings keys with folder empty and returns the path, so the result
        /// can go straight into the constructor.
        /// </summary>
        public static string WriteConfig(string path, string target, string source, string host, string url)
        {
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration>\n  <appSettings>\n"
                + "    <add key=\"folder\" value=\"\" />\n"
                + "    <add key=\"Target\" value=\"" + target + "\" />\n"
                + "    <add key=\"Source\" value=\"" + source + "\" />\n"
                + "    <add key=\"host\" value=\"" + host + "\" />\n"
                + "    <add key=\"url\" value=\"" + url + "\" />\n"
                + "  </appSettings>\n</configuration>\n");
            return path;
        }

        public string Text(string control) => window.Text(control);

        public void Click(string button) => window.Click(button);

        public void Check(string checkBox) => window.Check(checkBox);

        public string[] Rows() => window.Rows();

        public string[] Messages() => window.Messages();

        public bool WaitForMessage(string text, int seconds) => window.WaitForMessage(text, seconds);

        public void Dispose()
        {
            // The form and its thread must end before the domain that holds them is unloaded.
            window.Close();
            AppDomain.Unload(domain);
        }
    }

    /// <summary>The side of AppRun that lives in the window's own AppDomain.</summary>
    public class Window : MarshalByRefObject
    {
        NetUpdate form;
        readonly List<string> messages = new List<string>();
        /// <summary>
        /// Also set after Application.Run returns, so Start is released even if the form closes
        /// without ever showing.
        /// </summary>
        readonly ManualResetEvent shown = new ManualResetEvent(false);
        Thread thread;

        public void Start()
        {
            thread = new Thread(() =>
            {
                // Exceptions on the form's thread become messages starting "exception: ", which
                // the tests check for, instead of going to the default handler.
                Application.ThreadException += (s, e) => Record("exception: " + e.Exception);
                form = new NetUpdate();
                // A Forms timer ticks on the form's thread, including inside the nested loop of a
                // modal message box, so it can answer dialogs the form's own handlers open.
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) => AnswerDialogs();
                form.Shown += (s, e) => { timer.Start(); shown.Set(); };
                Application.Run(form);
                shown.Set();
            });
            // Windows Forms needs a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!shown.WaitOne(60000))
            {
                throw new TimeoutException("the window did not show");
            }
        }

        void AnswerDialogs()
        {
            // ToList copies the open forms first, because setting DialogResult closes a modal
            // dialog and changes OpenForms during the loop.
            foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
            {
                // Mono's MessageBox keeps its text in this field of its form.
                FieldInfo field = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                string text = field == null ? dialog.Text : (string)field.GetValue(dialog);
                Record(text);
                // For example, "Please Close Application" gets No; "Do You Want to Extract files"
                // gets Yes.
                dialog.DialogResult = text.Contains("Close Application") ? DialogResult.No : DialogResult.Yes;
            }
        }

        /// <summary>
        /// Called on the form's thread, while Messages runs on the test's thread, so both take the
        /// lock.
        /// </summary>
        void Record(string text)
        {
            lock (messages)
            {
                messages.Add(text);
            }
        }

        T Control<T>(string name)
        {
            // Reads a non-public field of NetUpdate by name; an unknown name gives a null
            // FieldInfo, and the call then throws.
            return (T)typeof(NetUpdate).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        public string Text(string control) => (string)form.Invoke(new Func<string>(() => Control<Control>(control).Text));

        public void Click(string button) => form.Invoke(new Action(() => Control<Button>(button).PerformClick()));

        public void Check(string checkBox) => form.Invoke(new Action(() => Control<CheckBox>(checkBox).Checked = true));

        /// <summary>
        /// Each row is its subitem texts joined by "|", so a row whose first column is a remote
        /// path starts with that path followed by "|".
        /// </summary>
        public string[] Rows() => (string[])form.Invoke(new Func<string[]>(() =>
            Control<ListView>("listBox1").Items.Cast<ListViewItem>()
                .Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray()));

        public string[] Messages()
        {
            lock (messages)
            {
                return messages.ToArray();
            }
        }

        public bool WaitForMessage(string text, int seconds)
        {
            // Polls every 100 ms: 60 seconds allows about 600 checks. It returns false at the
            // deadline, so the caller can print every message.
            for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(100))
            {
                if (Messages().Any(m => m.Contains(text)))
                {
                    return true;
                }
            }
            return false;
        }

        public void Close()
        {
            // BeginInvoke needs the handle, and there is nothing to close once the thread has
            // ended.
            if (thread.IsAlive && form.IsHandleCreated)
            {
                // BeginInvoke does not block on the form's thread; Join then waits up to 30
                // seconds for Application.Run to return.
                form.BeginInvoke(new Action(form.Close));
                thread.Join(30000);
            }
        }
    }
}
