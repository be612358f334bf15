/*
 * Exercises the main window of the running app through xunit facts, each creating its own apphost
 * in a using block so it is disposed when the fact ends. Facts reach controls and private fields
 * by name with apphost.field, wrap those reads and writes in app.ui, and poll for delayed effects
 * with apphost.waitfor. The settings facts open cogForm from button4 and check its fields, the
 * values then held by the main form, and whether the config file exists. The tray fact runs a
 * window manager and asks the X server directly whether the window is mapped.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace runweb.Tests {
    public class windowtests {
        [Fact]
        public void starts_with_clock_version_and_free_licence() {
            using(apphost app = new apphost()) {
                // The first clock text is kept so the tick check passes as soon as label1 changes
                // within 3000 ms; only the date part is matched, because the time keeps moving.
                string first = app.text("label1");
                Assert.StartsWith("现在是：" + DateTime.Now.ToString("yyyy-MM-dd"),first);
                Assert.True(apphost.waitfor(() => app.text("label1") != first,3000),"clock does not tick");
                Assert.Equal("免费版(限30用户)",app.text("banquan"));
                Assert.Equal(Color.Red,app.ui(() => apphost.field<Label>(app.form,"banquan").ForeColor));
                Assert.EndsWith("版本V1.1",app.text("versiontext"));
                Assert.Equal(app.text("urlText"),webim.serverurl);//no settings file: the OA calls go to the address shown
            }
        }

        [Fact]
        public void settings_saved_are_read_back() {
            using(apphost app = new apphost()) {
                cogForm cog = app.opendialog<cogForm>("button4");
                Assert.Equal("http://127.0.0.1/rock/",app.ui(() => apphost.field<TextBox>(cog,"urlText").Text));
                Assert.Equal("4552",app.ui(() => apphost.field<TextBox>(cog,"portText").Text));
                // All three fields are set in the same ui call that clicks okbtn, so the click
                // sees every new value together.
                app.ui(() => {
                    apphost.field<TextBox>(cog,"urlText").Text = "http://127.0.0.1:8099/oa/";
                    apphost.field<TextBox>(cog,"portText").Text = "4601";
                    apphost.field<TextBox>(cog,"tokenText").Text = "t1";
                    apphost.field<Button>(cog,"okbtn").PerformClick();
                });
                // The read-backs that follow need the save to have finished, so the success
                // message is awaited first.
                Assert.True(app.waitmsg("设置成功"));
                Assert.Equal("http://127.0.0.1:8099/oa/",app.text("urlText"));
                Assert.Equal(4601,app.ui(() => apphost.field<int>(app.form,"serverport")));
                Assert.Equal("t1",app.ui(() => apphost.field<string>(app.form,"tokenkey")));

                // Opening a fresh dialog shows that it loads the saved URL; cancel then closes it
                // without saving again.
                cog = app.opendialog<cogForm>("button4");
                Assert.Equal("http://127.0.0.1:8099/oa/",app.ui(() => apphost.field<TextBox>(cog,"urlText").Text));
                app.ui(() => apphost.field<Button>(cog,"cancelbtn").PerformClick());
            }
        }

        [Fact]
        public void port_not_a_number_is_refused() {
            using(apphost app = new apphost()) {
                cogForm cog = app.opendialog<cogForm>("button4");
                app.ui(() => {
                    // The value 45a fails the numeric check, so the dialog must stay visible with
                    // its error and no config file may be written.
                    apphost.field<TextBox>(cog,"portText").Text = "45a";
                    apphost.field<Button>(cog,"okbtn").PerformClick();
                });
                Assert.Equal("PORT必须是数字",app.ui(() => apphost.field<Label>(cog,"msglabel").Text));
                Assert.True(app.ui(() => cog.Visible));
                Assert.False(File.Exists(apphost.configpath));
                app.ui(() => apphost.field<Button>(cog,"cancelbtn").PerformClick());
                // Cancel is accepted whether it disposes the dialog or only hides it.
                Assert.True(apphost.waitfor(() => app.ui(() => cog.IsDisposed || !cog.Visible)));
                Assert.False(File.Exists(apphost.configpath));
                Assert.DoesNotContain("设置成功",app.text("textBox1"));
            }
        }

        [Fact]
        public void clear_empties_messages_and_numbering() {
            using(apphost app = new apphost()) {
                app.addmsg("a");
                app.addmsg("b");
                app.click("button3");
                Assert.Equal("",app.text("textBox1"));
                // After two messages and a clear, the next message must start at 1, which shows
                // the numbering was reset along with the text.
                app.addmsg("c");
                Assert.StartsWith("1、",app.text("textBox1"));
            }
        }

        // a window manager is what minimises a window under X; under Mono the window shown again from the tray is on screen
        // while its Visible flag stays false, so the test asks the X server (libX11) whether it is viewable
        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")]
        private static extern int XGetWindowAttributes(IntPtr display,IntPtr window,byte[] attributes);
        /// <summary>
        /// One display connection is opened on first use and reused by every later call.
        /// </summary>
        private static IntPtr display;
        private static bool onscreen(apphost app) {
            // XGetWindowAttributes fills this buffer as its attributes struct, so the buffer must
            // be at least that large and must cover the map_state offset read below.
            byte[] attributes = new byte[256];
            if(display == IntPtr.Zero) display = XOpenDisplay(IntPtr.Zero);
            XGetWindowAttributes(display,app.ui(() => app.form.Handle),attributes);
            return BitConverter.ToInt32(attributes,92) == 2;//map_state: IsViewable
        }

        [Fact]
        public void minimise_hides_to_tray_and_menu_shows_and_exits() {
            // Minimising needs a window manager, so openbox starts first and gets two seconds to
            // take over the display; finally kills it even when an assertion fails.
            Process wm = Process.Start("openbox","--sm-disable");
            try {
                Thread.Sleep(2000);
                using(apphost app = new apphost()) {
                    Assert.True(apphost.waitfor(() => onscreen(app)),"window not on screen");
                    app.ui(() => { app.form.WindowState = FormWindowState.Minimized; });
                    // Hiding to the tray is confirmed in two places, the form's Visible flag and
                    // the X map state.
                    Assert.True(apphost.waitfor(() => !app.ui(() => app.form.Visible) && !onscreen(app)),"window not hidden");
                    Menu.MenuItemCollection menu = app.ui(() => apphost.field<NotifyIcon>(app.form,"notifyIcon1").ContextMenu.MenuItems);
                    Assert.Equal("打开窗口",menu[0].Text);
                    // The first tray item must restore the window to Normal; onscreen is checked
                    // instead of Visible, for the reason given above.
                    app.ui(() => menu[0].PerformClick());
                    Assert.True(apphost.waitfor(() => onscreen(app) && app.ui(() => app.form.WindowState) == FormWindowState.Normal),"window not shown again");
                    Assert.Equal("退出",menu[1].Text);
                    // The second item exits the app, and the fact waits until the form is
                    // disposed.
                    app.ui(() => menu[1].PerformClick());
                    Assert.True(apphost.waitfor(() => app.form.IsDisposed));
                }
            } finally {
                wm.Kill();
            }
        }
    }
}
