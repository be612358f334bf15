/*
 * Test harness that starts the main window the way the program does and lets tests read controls,
 * press buttons and call private members through reflection. Every control access is marshalled to
 * the window's thread with Invoke, because controls may only be touched there. The constructor
 * removes the settings file and requires that no licence file exists, so each test starts on the
 * free edition. Dispose closes the window, joins the thread and deletes the settings file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace runweb.Tests {
    // mainForm started as Program starts it: Application.Run on an STA thread of its own.
    // Its settings file (written before the start, or none) and the licence file live in the current folder under Mono.
    class apphost:IDisposable {
        public const string configpath = @"C:\Windows\runwebconfig.txt";
        public const string licencepath = @"C:\Windows\System32\ewawebilarock.txt";
        public mainForm form;
        private Thread thread;

        public apphost(string config = null) {
            File.Delete(configpath);
            Assert.False(File.Exists(licencepath));
            if(config != null) File.WriteAllText(configpath,config);
            ManualResetEvent shown = new ManualResetEvent(false);
            thread = new Thread(() => {
                form = new mainForm();
                form.Shown += (s,e) => shown.Set();
                Application.Run(form);
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            // Waiting for Shown guarantees that form is assigned and has a handle before any
            // Invoke runs; the wait gives up after 30 seconds.
            Assert.True(shown.WaitOne(30000),"window did not show");
        }

        public static T field<T>(object o,string name) {
            return (T)o.GetType().GetField(name,BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }
        public T ui<T>(Func<T> f) {
            return (T)form.Invoke(f);
        }
        public void ui(Action f) {
            form.Invoke(f);
        }
        public string text(string name) {
            return ui(() => field<Control>(form,name).Text);
        }
        public void click(string name) {
            ui(() => field<Button>(form,name).PerformClick());
        }
        // for a button that opens a modal dialog: returns once the dialog of type T is open
        public T opendialog<T>(string name) where T : Form {
            // BeginInvoke is needed because a button that opens a modal dialog blocks the UI
            // thread inside ShowDialog until the dialog closes, so Invoke would not return.
            form.BeginInvoke(new Action(() => field<Button>(form,name).PerformClick()));
            T dialog = null;
            Assert.True(waitfor(() => (dialog = ui(() => Application.OpenForms.OfType<T>().FirstOrDefault())) != null),name + " opened no dialog");
            waitfor(() => ui(() => dialog.Visible));
            return dialog;
        }
        public void addmsg(string s) {
            ui(() => typeof(mainForm).GetMethod("addmsg",BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form,new object[] { s }));
        }
        public bool waitmsg(string s,int ms = 10000) {
            return waitfor(() => text("textBox1").Contains(s),ms);
        }
        /// <summary>
        /// Polls every 50 ms until the deadline and checks once more afterwards, so a condition
        /// that becomes true right at the end still counts.
        /// </summary>
        public static bool waitfor(Func<bool> cond,int ms = 10000) {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while(DateTime.Now < end) {
                if(cond()) return true;
                Thread.Sleep(50);
            }
            return cond();
        }

        public void Dispose() {
            try {
                if(!form.IsDisposed) ui(() => form.Close());
            } catch(ObjectDisposedException) { }
            thread.Join(10000);
            File.Delete(configpath);
        }
    }
}
