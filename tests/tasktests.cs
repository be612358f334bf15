/*
 * Drives the main window's scheduled-task feature against the Python server. The start button
 * loads today's tasks into the grid, runs each one at its time of day, and marks its status cell
 * with text and a color. Task times are relative to now, so the tests wait in real seconds. The
 * cell and color helpers read the grid on the UI thread. Other tests cover refreshing, stopping,
 * an address where no server answers, and the upgrade dialog refusing a code.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace runweb.Tests {
    public class tasktests {
        private static string cell(apphost app,int row,string col) {
            return app.ui(() => {
                DataGridView grid = apphost.field<DataGridView>(app.form,"dataGridView1");
                // Returns null for a row the grid does not have yet, so polling before the grid
                // fills does not throw.
                return row < grid.Rows.Count ? grid.Rows[row].Cells[col].Value as string : null;
            });
        }
        private static Color color(apphost app,int row) {
            return app.ui(() => apphost.field<DataGridView>(app.form,"dataGridView1").Rows[row].Cells["status"].Style.ForeColor);
        }

        [Fact]
        public void start_runs_each_task_at_its_second() {
            // Two tasks fall 3 and 5 seconds ahead and one falls 5 seconds in the past, so only
            // the two future ones count as remaining today.
            using(oastub oa = new oastub(oastub.task(3,"任务一","flow,daily","1"),oastub.task(5,"任务二","base,backup","2"),oastub.task(-5,"已过","flow,old","3")))
            using(apphost app = new apphost(oa.config())) {
                app.click("button1");
                Assert.True(app.waitmsg("启动完成,今日还有2条"));
                Assert.Equal("停止运行",app.text("button1"));
                Assert.Equal("任务一",cell(app,0,"name"));
                Assert.Equal("待运行",cell(app,0,"status"));
                Assert.Equal("待运行",cell(app,1,"status"));

                Assert.True(apphost.waitfor(() => cell(app,0,"status") == "运行成功"),"first task: " + cell(app,0,"status"));
                Assert.Equal(Color.Green,color(app,0));
                // The Python server printed the run request for task one, with its m,a value and
                // mid 1.
                Assert.True(oa.has("flow,daily mid=1 sid=0"));
                // Keeping only the first line means the server no longer knows task two, so when
                // its time comes at 5 seconds it must be marked as failed in red.
                oa.settasks(File.ReadAllLines(oa.taskfile)[0]);//the second task leaves the file before its time
                Assert.True(apphost.waitfor(() => cell(app,1,"status") == "运行失败"),"second task: " + cell(app,1,"status"));
                Assert.Equal(Color.Red,color(app,1));
                Assert.True(app.waitmsg("已全部运行完成"));
            }
        }

        [Fact]
        public void a_task_whose_second_the_clock_skipped_still_runs() {
            using(oastub oa = new oastub(oastub.task(3,"任务一","flow,daily","1")))
            using(apphost app = new apphost(oa.config())) {
                app.click("button1");
                Assert.True(app.waitmsg("今日还有1条"));
                // The sleep covers the task's time 3 seconds ahead, so the scheduler must also run
                // tasks whose second has already passed instead of matching only the exact second.
                app.form.BeginInvoke(new Action(() => System.Threading.Thread.Sleep(5000)));//no clock tick in the task's second
                Assert.True(apphost.waitfor(() => cell(app,0,"status") == "运行成功"),"task: " + cell(app,0,"status"));
                Assert.True(app.waitmsg("已全部运行完成"));
            }
        }

        [Fact]
        public void refresh_reads_the_list_again() {
            using(oastub oa = new oastub(oastub.task(600,"任务一","flow,daily","1")))
            using(apphost app = new apphost(oa.config())) {
                app.click("button1");
                Assert.True(app.waitmsg("今日还有1条"));
                // The server's list grows to two tasks, and refresh must read it again and show
                // the new task in the second row.
                oa.settasks(oastub.task(600,"任务一","flow,daily","1"),oastub.task(700,"任务二","base,backup","2"));
                app.click("button2");
                Assert.True(app.waitmsg("今日还有2条"));
                Assert.Contains("刷新列表中...",app.text("textBox1"));
                Assert.Equal("任务二",cell(app,1,"name"));
            }
        }

        [Fact]
        public void pressing_again_stops_and_clears() {
            using(oastub oa = new oastub(oastub.task(600,"任务一","flow,daily","1")))
            using(apphost app = new apphost(oa.config())) {
                app.click("button1");
                Assert.True(app.waitmsg("今日还有1条"));
                app.click("button1");
                Assert.True(app.waitmsg("运行已停止"));
                Assert.Equal(0,app.ui(() => apphost.field<DataGridView>(app.form,"dataGridView1").Rows.Count - 1));
                // Stopping re-enables editing of the address and disables the refresh button.
                Assert.True(app.ui(() => apphost.field<TextBox>(app.form,"urlText").Enabled));
                Assert.False(app.ui(() => apphost.field<Button>(app.form,"button2").Enabled));
            }
        }

        [Fact]
        public void address_where_nothing_answers_fails_to_start() {
            // The URL points at a free port where nothing listens, so the first request fails and
            // the button returns to its start label and stays enabled.
            using(apphost app = new apphost("URL:http://127.0.0.1:" + oastub.freeport() + "/rock/")) {
                app.click("button1");
                Assert.True(app.waitmsg("启动失败,检查地址是否正确"));
                Assert.Equal("启动任务",app.text("button1"));
                Assert.True(app.ui(() => apphost.field<Button>(app.form,"button1").Enabled));
            }
        }

        [Fact]
        public void upgrade_code_is_refused_and_licence_stays_free() {
            using(oastub oa = new oastub())
            using(apphost app = new apphost(oa.config())) {
                // The upgrade button shows its dialog modally, so opendialog is used to get hold
                // of it without blocking the test.
                upgradeForm up = app.opendialog<upgradeForm>("shengbtn");
                Label msg = app.ui(() => apphost.field<Label>(up,"msglabel"));
                // An empty code is rejected inside the dialog, and no request reaches the server.
                app.ui(() => apphost.field<Button>(up,"okbtn").PerformClick());
                Assert.Equal("请输入注册码",app.ui(() => msg.Text));
                Assert.False(oa.has("upgrade"));

                app.ui(() => {
                    // A code containing a space and an & checks that escaping keeps it intact: the
                    // server must log the exact code as refused.
                    apphost.field<TextBox>(up,"keyText").Text = "ab c&d";
                    apphost.field<Button>(up,"okbtn").PerformClick();
                });
                Assert.True(oa.has("upgrade ab c&d refused"));
                Assert.Equal("注册码无效",app.ui(() => msg.Text));
                app.ui(() => apphost.field<Button>(up,"cancelbtn").PerformClick());
                Assert.True(apphost.waitfor(() => app.ui(() => !up.Visible)));
                // After a refusal no licence file is written, and the window still shows the
                // free-edition label.
                Assert.False(File.Exists(apphost.licencepath));
                Assert.Equal("免费版(限30用户)",app.text("banquan"));
                Assert.DoesNotContain("升级注册成功",app.text("textBox1"));
            }
        }
    }
}
