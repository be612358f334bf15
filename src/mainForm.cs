/*
 * Runs a once-a-day URL task scheduler and a TCP message relay from one Windows form. The
 * scheduler downloads today's task list on a background thread and shows each record as a pending
 * grid row. On every one-second timer tick it starts due rows in up to ten worker slots; each slot
 * requests a task URL and passes the reply back to the UI thread, which marks the row as succeeded
 * or failed. The relay listens on the configured IP and port and gives each accepted connection
 * its own receive thread. Every received text goes to Receiveback on the UI thread, which handles
 * login, message fan-out, heartbeat and restart commands using two parallel lists of sockets and
 * user ids. Those lists change only in handlers that run on the UI thread, and background threads
 * reach them through BeginInvoke.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using Microsoft.Win32;
using System.IO;
using System.Drawing;

namespace runweb {
    public partial class mainForm:Form {
        private string version = "1.1";
        /// <summary>
        /// True while a loaded list still has pending rows; getnow schedules rows and checks for
        /// the midnight reload only while it is set.
        /// </summary>
        private bool startbo = false;
        /// <summary>
        /// Index of the first row that may still be pending; panduanyun scans at most maxrun rows
        /// from here and moves it past finished rows.
        /// </summary>
        private int startoi = 0;
        /// <summary>
        /// Numbers the log lines; addmsg empties the log once the count passes 100.
        /// </summary>
        private int msgoi = 0;
        /// <summary>
        /// Counts timer ticks while running and wraps back to 0 after 3600.
        /// </summary>
        private int runci = 0;
        /// <summary>
        /// Number of worker slots; it must match the length of runoi and runurl and the ten
        /// runurlgoto/runurlback wrappers.
        /// </summary>
        private int maxrun = 10;
        /// <summary>
        /// For each slot, the grid row index it is running, or -1 when the slot is free.
        /// </summary>
        private int[] runoi = new int[]{-1,-1,-1,-1,-1,-1,-1,-1,-1,-1 };
        /// <summary>
        /// For each slot, the request URL; the worker thread overwrites it with the response text,
        /// and it is reset to empty when the slot is freed.
        /// </summary>
        private string[] runurl = new string[] { "", "", "", "", "", "", "", "", "", "" };
        /// <summary>
        /// Today's task records, one string array each: time, name, an "m,a" pair, mid and sid, in
        /// that order.
        /// </summary>
        private List<string[]> runstr;
        /// <summary>
        /// Listener port and address defaults, replaced by initset when the config file has PORT:
        /// or IP: lines.
        /// </summary>
        private int serverport = 4552;
        /// <summary>
        /// Cap on distinct connected uids; a value of 0 or less turns the cap off. getbanquan may
        /// replace it from the license file.
        /// </summary>
        private int maxuser = 30;
        /// <summary>
        /// Number of non-null uid slots, recomputed by totalonline and compared against maxuser.
        /// </summary>
        private int nowuser = 0;
        private string serverIP = "127.0.0.1";
        private string tokenkey = "";
        /// <summary>
        /// Parallel lists: index i holds the clientInfo in SocketArray and the uid in AdminidArray
        /// for the same connection. A disconnect sets both entries to null instead of removing
        /// them, so slot numbers already sent to clients keep pointing at the same entry.
        /// </summary>
        private ArrayList SocketArray = new ArrayList();
        private ArrayList AdminidArray = new ArrayList();
        /// <summary>
        /// Scratch variable reused by every loop that reads SocketArray.
        /// </summary>
        private clientInfo clientfo;

        public mainForm() {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters: initset must run before the first list load so urlText and
        /// webim.serverurl hold the configured address, and getbanquan runs last to set maxuser.
        /// </summary>
        private void Form1_Load(object sender,EventArgs e) {
            getnow();
            initset();
            addMenu();//右键菜单
            banquan.ForeColor = Color.Red;
            versiontext.Text = "Copyright @ ROCKOA 版权所有 www.oa-vendor.example 版本V" + System.Windows.Forms.Application.ProductVersion;
            getbanquan();
        }
        /// <summary>
        /// Gives the tray icon a right-click menu; "exit" closes the form, which triggers
        /// formclosing and stops the listener.
        /// </summary>
        private void addMenu() {
            ContextMenu cm = new ContextMenu();
            MenuItem menu1 = new MenuItem("打开窗口");
            menu1.Click += new EventHandler(menu1_Click);
            cm.MenuItems.Add(menu1);
            MenuItem menu2 = new MenuItem("退出");
            menu2.Click += new EventHandler(menu2_Click);
            cm.MenuItems.Add(menu2);
            notifyIcon1.ContextMenu = cm;
        }
        private void menu1_Click(object sender,EventArgs e) {
            showwindow();
        }
        private void menu2_Click(object sender,EventArgs e) {
            this.Close();
        }
        private void nIcon_Click(object sender,EventArgs e) {
            MessageBox.Show("呵呵");
        }
        private void timer1_Tick(object sender,EventArgs e) {
            getnow();
        }
        /// <summary>
        /// Runs every second from timer1. It updates the clock label and, while a list is running,
        /// starts due rows and reloads the list at midnight.
        /// </summary>
        private void getnow() {
            string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            label1.Text = "现在是：" + now;
            if (startbo) {
                runci++;
                panduanyun(now);
                // The date takes up the first 11 characters, so IndexOf > 0 matches only the time
                // part. The 00:00:01 check runs only when no reload is already in progress
                // (button2 is disabled during a reload), which covers a skipped 00:00:00 tick.
                if (now.IndexOf("00:00:00") > 0) reloadlist();
                if (now.IndexOf("00:00:01") > 0 && button2.Enabled) reloadlist();
                if (runci>60 * 60) {
                    runci = 0;
                }
            }
        }

        /// <summary>
        /// New lines are put at the top of the log. Example: the 101st call clears the box, resets
        /// the counter, and the kept line is numbered 0.
        /// </summary>
        private void addmsg(string s) {
            msgoi++;
            if (msgoi > 100) {
                textBox1.Text = "";
                msgoi = 0;
            }
            string now = DateTime.Now.ToString("HH:mm:ss");
            textBox1.Text = msgoi + "、[" + now + "]：" + s + System.Environment.NewLine + textBox1.Text;
        }

        private void button1_Click(object sender,EventArgs e) {
            // urlText is disabled only while a list is loaded, so its state also serves as the
            // running flag for this toggle.
            if (!urlText.Enabled) {
                addmsg("运行已停止");
                urlText.Enabled = true;
                dataGridView1.Rows.Clear();
                startbo = false;
                button1.Text = "启动运行";
                button2.Enabled = false;
            } else {
                // Starting again from a stopped state: scheduling stays off until readcall has
                // filled the grid.
                startbo = false;
                addmsg("启动中...");
                button1.Enabled = false;
                Thread t = new Thread(new ThreadStart(readlist));
                t.Start();
            }
        }
        /// <summary>
        /// Starts every due pending row inside the window of maxrun rows, up to the number of free
        /// slots. Rows that find no free slot stay pending and are tried again on the next tick.
        /// </summary>
        private void panduanyun(string now) {
            int oj = 0;
            int len = runstr.Count;
            for (var i = startoi; i < startoi + maxrun && i < len; i++) {
                string[] sa = runstr[i];
                if (string.CompareOrdinal(sa[0], now) <= 0 && "待运行".Equals(dataGridView1.Rows[i].Cells["status"].Value)) {//时间已到(跳过的秒也算)且还没运行
                    // oj only grows during one scan, so each launch in the same second looks for a
                    // slot starting after the one just used.
                    int toi = getoi(oj);
                    if (toi < 0) break;//线程都在运行中,下一秒再运行
                    runurlshow(i, toi);
                    oj++;
                }
            }
            while (startoi < len && !"待运行".Equals(dataGridView1.Rows[startoi].Cells["status"].Value)) startoi++;
            if (startoi >= len) {
                startbo = false;
                addmsg("已全部运行完成");
            }
        }
        /// <summary>
        /// Returns the first free slot at index oj or higher, or -1 if none is free. Example: runoi
        /// = {3,-1,...} with oj = 0 checks slot 0 (busy), then returns 1.
        /// </summary>
        private int getoi(int oj) {
            int oi = runoi[oj];
            int toi = oj;
            if (oi>-1) {
                oj = oj + 1;
                toi = oj >= maxrun ? -1 : getoi(oj);
            }
            return toi;
        }
        /// <summary>
        /// Marks row oi as running, builds its request URL and hands it to slot oj on a new thread.
        /// </summary>
        private void runurlshow(int oi,int oj) {
            string[] r = runstr[oi];
            addmsg("运行[" + (oi + 1) + "." + r[1] + "]线程" + (oj + 1) + "中...");
            dataGridView1.Rows[oi].Cells["status"].Value = "运行中...";//"status"为列名
            dataGridView1.Rows[oi].Cells["status"].Style.ForeColor = Color.Orange;

            string strUrl = r[2];
            string[] sar = strUrl.Split(',');
            // The third field is split as "m,a", so "base,run" gives ?a=run&m=base; a field with
            // no comma throws IndexOutOfRangeException.
            strUrl = urlText.Text + "?a=" + sar[1] + "&m=" + sar[0] + "&d=taskrun&ajaxbool=true&mid=" + r[3] + "&sid=" + r[4];
            // Both values are stored before the thread starts, so the worker reads this URL and
            // getoi sees the slot as busy.
            runurl[oj] = strUrl;
            runoi[oj] = oi;
            if(oj == 0) new Thread(new ThreadStart(runurlgoto0)).Start();
            if(oj == 1) new Thread(new ThreadStart(runurlgoto1)).Start();
            if(oj == 2) new Thread(new ThreadStart(runurlgoto2)).Start();
            if(oj == 3) new Thread(new ThreadStart(runurlgoto3)).Start();
            if(oj == 4) new Thread(new ThreadStart(runurlgoto4)).Start();
            if(oj == 5) new Thread(new ThreadStart(runurlgoto5)).Start();
            if(oj == 6) new Thread(new ThreadStart(runurlgoto6)).Start();
            if(oj == 7) new Thread(new ThreadStart(runurlgoto7)).Start();
            if(oj == 8) new Thread(new ThreadStart(runurlgoto8)).Start();
            if(oj == 9) new Thread(new ThreadStart(runurlgoto9)).Start();
        }

        /// <summary>
        /// Parameterless wrappers so a slot index can be bound to ThreadStart and myinvoke
        /// delegates.
        /// </summary>
        private void runurlgoto0() { runurlgoto(0); }
        private void runurlgoto1() { runurlgoto(1); }
        private void runurlgoto2() { runurlgoto(2); }
        private void runurlgoto3() { runurlgoto(3); }
        private void runurlgoto4() { runurlgoto(4); }
        private void runurlgoto5() { runurlgoto(5); }
        private void runurlgoto6() { runurlgoto(6); }
        private void runurlgoto7() { runurlgoto(7); }
        private void runurlgoto8() { runurlgoto(8); }
        private void runurlgoto9() { runurlgoto(9); }
        private void runurlback0() { runurlback(0); }
        private void runurlback1() { runurlback(1); }
        private void runurlback2() { runurlback(2); }
        private void runurlback3() { runurlback(3); }
        private void runurlback4() { runurlback(4); }
        private void runurlback5() { runurlback(5); }
        private void runurlback6() { runurlback(6); }
        private void runurlback7() { runurlback(7); }
        private void runurlback8() { runurlback(8); }
        private void runurlback9() { runurlback(9); }
        /// <summary>
        /// Runs on the worker thread. It replaces the slot's URL with the response text and queues
        /// the matching runurlback on the UI thread.
        /// </summary>
        private void runurlgoto(int oj) {
            runurl[oj] = geturlstr(runurl[oj]);
            myinvoke finish = new myinvoke(runurlback0);
            if (oj == 1) finish = new myinvoke(runurlback1);
            if (oj == 2) finish = new myinvoke(runurlback2);
            if (oj == 3) finish = new myinvoke(runurlback3);
            if (oj == 4) finish = new myinvoke(runurlback4);
            if (oj == 5) finish = new myinvoke(runurlback5);
            if (oj == 6) finish = new myinvoke(runurlback6);
            if (oj == 7) finish = new myinvoke(runurlback7);
            if (oj == 8) finish = new myinvoke(runurlback8);
            if (oj == 9) finish = new myinvoke(runurlback9);
            this.BeginInvoke(finish);
        }
        /// <summary>
        /// Runs on the UI thread. It updates the row only while button2 is enabled, because a stop
        /// or a reload clears the grid and replaces runstr, which would make runoi point at stale
        /// rows.
        /// </summary>
        private void runurlback(int oj) {
            if (button2.Enabled) {
                int oi = runoi[oj];
                string[] sa = runstr[oi];
                string runurl0 = runurl[oj];
                // Only a response that is exactly "success" counts as success; any other text,
                // including an empty one, marks the row as failed.
                if (runurl0 == "success") {
                    dataGridView1.Rows[oi].Cells["status"].Value = "运行成功";
                    dataGridView1.Rows[oi].Cells["status"].Style.ForeColor = Color.Green;
                    addmsg("运行[" + (oi + 1) + "." + sa[1] + "]运行成功");
                } else {
                    dataGridView1.Rows[oi].Cells["status"].Value = "运行失败";
                    dataGridView1.Rows[oi].Cells["status"].Style.ForeColor = Color.Red;
                    addmsg("运行[" + (oi + 1) + "." + sa[1] + "]运行失败");
                }
            }
            // The slot is freed in every case, so the next tick can reuse it.
            runoi[oj] = -1;
            runurl[oj] = "";
        }
        /// <summary>
        /// UI-thread completion of readlist. It rebuilds the grid from runstr with every row
        /// pending and re-enables the controls.
        /// </summary>
        private void readcall() {
            int len = runstr.Count;
            addmsg("启动完成,今日还有" + len + "条");
            button1.Text = "停止运行";
            urlText.Enabled = false;
            button1.Enabled = true;
            dataGridView1.Rows.Clear();
            for (var i = 0; i < len; i++) {
                string[] sa = runstr[i];
                dataGridView1.Rows.Add((i + 1) + "",sa[0],sa[1],sa[2],"待运行");
            }
            // An empty list leaves startbo false, so the timer does nothing until the next manual
            // start or refresh.
            if (len > 0) startbo = true;
            runci = 0;
            button2.Enabled = true;
            startoi = 0;
        }
        private void readcallerr() {
            addmsg("启动失败,检查地址是否正确");
            button1.Enabled = true;
        }
        /// <summary>
        /// Runs on a background thread. An empty reply counts as success with zero tasks. A
        /// non-empty reply counts as success only if it contains '|' after the first character:
        /// records are split on '@' and fields on '|'. Any other reply goes to readcallerr.
        /// </summary>
        private void readlist() {
            string strUrl = geturlstr(urlText.Text + "?a=base&m=taskrun&ajaxbool=true");
            runstr = new List<string[]>();
            myinvoke finish;
            int istrue = 0;

            if (strUrl != "") {
                if (strUrl.IndexOf('|') > 0) {
                    string[] ajar = strUrl.Split('@');
                    foreach (string aja in ajar) {
                        string[] sa = aja.Split('|');
                        runstr.Add(sa);
                    }
                    istrue = 1;
                }
            } else {
                istrue = 1;
            }


            finish = istrue == 0 ? new myinvoke(readcallerr) : new myinvoke(readcall);
            this.BeginInvoke(finish);
        }

        /// <summary>
        /// Pass-through to webim.geturlstr, used for both the task-list request and each task
        /// request.
        /// </summary>
        public string geturlstr(string strUrl) {
            return webim.geturlstr(strUrl);
        }

        /// <summary>
        /// Minimizing hides the window, so it can only be restored from the tray icon by
        /// double-click or the menu.
        /// </summary>
        private void Form1_Resize(object sender,EventArgs e) {
            if (this.WindowState == FormWindowState.Minimized) {
                this.Visible = false;
            }
        }

        private void notifyIcon1_MouseDoubleClick(object sender,MouseEventArgs e) {
            showwindow();
        }
        private void showwindow() {
            this.Visible = true;
            this.WindowState = FormWindowState.Normal;
            Activate();
        }
        /// <summary>
        /// Stops scheduling and disables button2 (which runurlback checks) before loading the list
        /// again on a background thread.
        /// </summary>
        private void reloadlist() {
            startbo = false;
            addmsg("刷新列表中...");
            button2.Enabled = false;
            Thread t = new Thread(new ThreadStart(readlist));
            t.Start();
        }
        private void button2_Click(object sender,EventArgs e) {
            reloadlist();
        }

        private void button3_Click(object sender,EventArgs e) {
            textBox1.Text = "";
            msgoi = 0;
        }
        /// <summary>
        /// Reads the config file line by line. A line with URL:, IP:, TOKEN: or PORT: sets the
        /// value to the text after that many characters. A PORT value that is not a number makes
        /// Convert.ToInt32 throw.
        /// </summary>
        private void initset() {
            string path = @"C:\Windows\runwebconfig.txt";
            List<string> fileList = webim.getfile(path);
            int runLen = fileList.Count;
            string str = "";
            for (int i = 0; i < runLen; i++) {
                str = fileList[i];
                if (str.IndexOf("URL:") > -1) {
                    this.urlText.Text = str.Substring(4);
                }
                if (str.IndexOf("IP:") > -1) {
                    this.serverIP = str.Substring(3);
                }
                if (str.IndexOf("TOKEN:") > -1) {
                    this.tokenkey = str.Substring(6);
                }
                if (str.IndexOf("PORT:") > -1) {
                    this.serverport = Convert.ToInt32(str.Substring(5));
                }
            }
            // Passes the task address on to webim for its own requests.
            webim.serverurl = this.urlText.Text;
        }

        #region 设置按钮
        /// <summary>
        /// On OK the config is read again, but a listener that is already running keeps its old IP
        /// and port until it is stopped and started again.
        /// </summary>
        private void button4_Click(object sender,EventArgs e) {
            cogForm cog = new cogForm();
            if (cog.ShowDialog() == DialogResult.OK) {
                initset();
                addmsg("设置成功");
            }
            cog = null;
        }
        #endregion

        #region 升级按钮
        /// <summary>
        /// On OK the license file is read again, so maxuser and the edition label update right
        /// away.
        /// </summary>
        private void shengbtn_Click(object sender,EventArgs e) {
            upgradeForm cog = new upgradeForm();
            if (cog.ShowDialog() == DialogResult.OK) {
                getbanquan();
                addmsg("升级注册成功");
            }
            cog = null;
        }
        #endregion

        /// <summary>
        /// Static, so the listening state is shared by every form instance; it guards against
        /// binding twice and against sends after stopping.
        /// </summary>
        private static bool islisten = false;
        #region 通信
        private static Socket serverSocket;
        public string socketstring;
        private Thread myThread;
        private Thread receiveThread;
        private string Receivefrom;
        private Socket nowClient;
        #region 启动按钮
        /// <summary>
        /// The buttons switch whether or not binding worked; socketstring holds either the endpoint
        /// text or the error message.
        /// </summary>
        private void websocket_Click(object sender,EventArgs e) {
            linksserver();
            addmsg(this.socketstring);
            this.websocket.Enabled = false;
            this.stopserver.Enabled = true;
        }
        #endregion
        #region 停止按钮
        private void stopserver_Click(object sender,EventArgs e) {
            closeserver();
            this.websocket.Enabled = true;
            this.stopserver.Enabled = false;
            addmsg("通信停止");
        }
        #endregion
        #region 关闭
        private void formclosing(object sender,FormClosingEventArgs e) {
            closeserver();
        }
        #endregion
        #region 连接
        /// <summary>
        /// Binds a TCP listener with a backlog of 100 and starts the accept loop on its own thread.
        /// Any failure (bad IP text, port in use) is caught and written into socketstring.
        /// </summary>
        public void linksserver() {
            if (islisten) {
                return;
            }
            try {
                IPAddress ip = IPAddress.Parse(serverIP);
                serverSocket = new Socket(AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.Tcp);
                serverSocket.Bind(new IPEndPoint(ip,this.serverport));
                serverSocket.Listen(100);
                this.socketstring = "启用通信服务：" + serverSocket.LocalEndPoint.ToString();
                myThread = new Thread(ListenClientConnect);
                myThread.Name = "通信服务";
                myThread.Start();
                islisten = true;
            } catch(Exception e) {
                islisten = false;
                this.socketstring = "启用失败：" + e.Message;
            }
        }
        #endregion
        #region 接受
        /// <summary>
        /// Blocks in Accept for each new client. Accept throws once serverSocket is closed, which
        /// is how closeserver ends this thread.
        /// </summary>
        private void ListenClientConnect() {
            while(true) {
                Socket clientSocket = serverSocket.Accept();
                string from;
                try {
                    from = clientSocket.RemoteEndPoint.ToString();
                } catch(Exception) {//连上就已断开
                    clientSocket.Close();
                    continue;
                }
                // One receive thread per client. The receiveThread field keeps only the most
                // recent one.
                receiveThread = new Thread(() => ReceiveMessage(clientSocket,from));
                receiveThread.Start();
                // Receivefrom is shared, so it is set on the UI thread just before each handler
                // that reads it.
                this.BeginInvoke(new serverDelegate(() => { this.Receivefrom = from; ClientLinks(); }));
            }
        }
        private void ReceiveMessage(object clientSocket,string from) {//from:连接时取的客户端地址,连接被重置后就取不到了
            Socket myClientSocket = (Socket)clientSocket;
            // One megabyte per connection. Each Receive result is decoded as UTF-8 and handled as
            // one whole message, with no framing across reads.
            byte[] result = new byte[1024 * 1024];//每个连接自己的接收缓冲区
            while(true) {
                try {
                    int n = myClientSocket.Receive(result);
                    if(n > 0) {
                        string str = System.Text.Encoding.UTF8.GetString(result,0,n);
                        //在界面线程上才设置当前连接,多个连接同时收到也不会互相覆盖
                        this.BeginInvoke(new serverDelegate(() => { this.socketstring = str; this.nowClient = myClientSocket; this.Receivefrom = from; Receiveback(); }));
                    } else {
                        // A zero-byte read means the peer closed, so it goes through the same
                        // cleanup as a socket error.
                        throw new SocketException();//对方已关闭连接
                    }
                } catch(Exception) {
                    try {
                        try {
                            myClientSocket.Shutdown(SocketShutdown.Both);
                        } catch(Exception) { }//连接被重置时Shutdown也会出错
                        myClientSocket.Close();
                        // nowClient is set to this socket so getXus can find and free its slot in
                        // Clientduankai.
                        this.BeginInvoke(new serverDelegate(() => { this.Receivefrom = from; this.nowClient = myClientSocket; Clientduankai(); }));
                    } catch(Exception) { }
                    break;
                }
            }
        }
        private void ClientLinks() {
            addmsg("客户端" + this.Receivefrom + "请求连接...");
        }
        private void Receiveback() {
            string firststr = "";//第一次进来
            string uidstr = "";
            string idstr = "";
            string contstr = "";
            string[] getstr = socketstring.Split(new string[] { "@@@" },StringSplitOptions.None);
            int getnum = getstr.Length;
            if(getnum>0) firststr = getstr[0];
            if(getnum>1) uidstr = getstr[1];
            if(getnum>2) idstr = getstr[2];
            if(getnum>3) contstr = getstr[3];
            if(firststr != "tasklinks") addmsg("客户端" + this.Receivefrom + "说：" + this.socketstring);

            // connect: a=uid, b=request id echoed back, c=client marker. A uid seen before reuses
            // its slot; a new uid is refused when the cap is reached.
            if(firststr == "connect") {
                int oi = tixiaxianla(uidstr,contstr);
                if(ischaouser(oi,uidstr)) {
                    nowClient.Close();
                    return;
                }

                // getXu returned -1, so the uid is new: it goes in a new slot at the end of both
                // lists, and its index is the slot number sent back to the client.
                if(oi == -1) {//新的连线
                    SocketArray.Add(new clientInfo(nowClient,uidstr,contstr));
                    AdminidArray.Add(uidstr);
                    oi = SocketArray.Count - 1;
                } else {
                    // The existing slot gets the new socket; tixiaxianla has already told the old
                    // socket to close.
                    SocketArray[oi] = new clientInfo(nowClient,uidstr,contstr);
                    AdminidArray[oi] = uidstr;
                }
                webim.onoffline(uidstr,"1");//设置为上线
                // The reply carries the slot number, then the echoed request id.
                connectsend(nowClient,"connect@@@" + oi + "@@@" + idstr);
                addmsg("客户端" + this.Receivefrom + "(uid:"+ uidstr + ",xu:" + oi + ")连接成功," + idstr);
                totalonline();
                sendall(uidstr,"online");
            }
            // Heartbeat: echoed back with the uid and not logged.
            if(firststr == "tasklinks") {
                connectsend(nowClient,"tasklinks@@@" + uidstr);
            }

            //推送站内信  
            if(firststr == "send" || firststr== "phpsend") {
                // send/phpsend: a, b and c are lists separated by "$$$" and matched by position
                // (sender, recipient list, text). Example: "send@@@u1$$$u2@@@3,4$$$all@@@hi$$$yo"
                // sends "hi" from u1 to uids 3 and 4, and "yo" from u2 to every online uid. Extra
                // entries past the shortest list are ignored.
                if(idstr != "") {
                    string[] uida = uidstr.Split(new string[] { "$$$" },StringSplitOptions.None);
                    string[] idsa = idstr.Split(new string[] { "$$$" },StringSplitOptions.None);
                    string[] conta = contstr.Split(new string[] { "$$$" },StringSplitOptions.None);

                    for(int j = 0;j < idsa.Length && j < conta.Length && j < uida.Length;j++) {
                        idstr = idsa[j];
                        contstr = conta[j];
                        uidstr = uida[j];
                        // "all" expands to every online uid, including the sender's.
                        if(idstr == "all") idstr = getonlineuid();
                        string[] ids = idstr.Split(',');
                        for(int i = 0;i < ids.Length;i++) {
                            int oi = getXu(ids[i]);
                            if(oi > -1) {
                                clientfo = (clientInfo)this.SocketArray[oi];
                                if(clientfo != null) {
                                    connectsend(clientfo.client,"receive@@@" + uidstr + "@@@" + contstr);
                                }
                            }
                        }
                    }
                }
                // phpsend comes from a one-shot caller, so its socket is closed once the fan-out
                // is done.
                if(firststr == "phpsend") {
                    nowClient.Close();
                }
            }
            //任务后台重启
            if(firststr == "shell") {
                // shell: a second part of "taskrestart" reloads the task list; any shell message
                // is echoed back and the connection closed.
                string cstr = uidstr;
                if(cstr == "taskrestart") {
                    reloadlist();
                }

                connectsend(nowClient,socketstring);
                nowClient.Close();
            }
        }
        //判断是否需要踢除用户
        private bool ischaouser(int oi,string uid) {
            // Only a new uid can be refused. Example: with maxuser 30 and nowuser 30, a new uid
            // gets a connectclose reply and Receiveback closes it, while a uid that is already
            // online can still reconnect.
            bool ischao = false;
            if(oi == -1 && maxuser > 0) {//是否为新用户且设有限制
                if((nowuser >= maxuser)) {
                    addmsg("UID:" + uid + ",连接用户数已经超出系统了");
                    connectsend(nowClient,"connectclose@@@" + uid + "@@@连接用户数已经超出系统了");
                    ischao = true;
                }
            }
            return ischao;
        }
        //踢除相同用户
        private int tixiaxianla(string uid,string num) {
            // Returns the uid's existing slot or -1. A different client marker means another
            // login, so the old socket is told to close; the same marker means the same client is
            // reconnecting.
            int xu = getXu(uid);
            if(xu > -1) {
                clientfo = (clientInfo)this.SocketArray[xu];
                if(clientfo != null) {
                    if(clientfo.num != num) {
                        addmsg("UID:" + uid + ",用户已在别的地方登录");
                        connectsend(clientfo.client,"connectclose@@@" + uid + "@@@您的用户已在别的地方登录");
                    }
                }
            }
            return xu;
        }
        #endregion
        #region 全体广播
        private void sendall(string uid,string cont) {
            // Sends a receive message to every live slot except those owned by uid, and logs how
            // many were sent.
            string sendstr = "receive@@@" + uid + "@@@" + cont;
            int oj = SocketArray.Count;
            int sz = 0;
            for(int i = 0;i < oj;i++) {
                clientfo = (clientInfo)this.SocketArray[i];
                if(clientfo != null) {
                    if(clientfo.uid != uid) {
                        connectsend(clientfo.client,sendstr);
                        sz++;
                    }
                }
            }
            addmsg("sendall(" + sz + "):" + sendstr);
        }
        #endregion
        #region 在线用户组
        /// <summary>
        /// Builds a comma list of distinct non-null uids. Wrapping both sides in commas avoids
        /// partial matches. Example: slots "5","7","5" give "5,7", and "5" is not mistaken as a
        /// match inside "15".
        /// </summary>
        private string getonlineuid() {
            string onlineuid = "";
            string chrstr;
            int oj = AdminidArray.Count;
            for(int i = 0;i < oj;i++) {
                if(AdminidArray[i] != null) {
                    chrstr = AdminidArray[i].ToString();
                    string sschrstr = "," + onlineuid + ",";
                    if(sschrstr.IndexOf("," + chrstr + ",") < 0) {
                        onlineuid += "," + chrstr;
                    }
                }
            }
            if(onlineuid != "") onlineuid = onlineuid.Substring(1);
            return onlineuid;
        }
        #endregion
        #region 设置总在线
        /// <summary>
        /// Counts non-null slots, so nulled disconnected entries do not count toward the cap.
        /// </summary>
        private void totalonline() {
            int num = 0;
            int oj = AdminidArray.Count;
            for(int i = 0;i < oj;i++) {
                if(AdminidArray[i] != null) num++;
            }
            nowuser = num;
            this.onlinetext.Text = "在线：" + num + "人";
        }
        #endregion
        #region 获取用户Xu
        private int getXu(string uids) {
            int oi = -1;
            // The last matching slot is used; freed slots are null and never match a uid.
            oi = AdminidArray.LastIndexOf(uids);//获取重复UNDI的位置
            if(oi < 0) oi = -1;
            return oi;
        }
        #endregion

        #region 连接发送
        /// <summary>
        /// Returns true only when Send threw; it returns false after a successful send and also,
        /// without sending, when the listener is stopped.
        /// </summary>
        public bool connectsend(Socket clientobj,string msg) {
            bool isduan = false;
            if(!islisten) return false;
            try {
                clientobj.Send(System.Text.Encoding.UTF8.GetBytes(msg));
            } catch(Exception) {
                isduan = true;
            }
            return isduan;
        }
        /// <summary>
        /// Finds the slot whose socket is the same object as nowClient, or -1.
        /// </summary>
        private int getXus() {
            int xu = -1;
            int oj = SocketArray.Count;
            for(int i = 0;i < oj;i++) {
                clientfo = (clientInfo)this.SocketArray[i];
                if(clientfo != null) {
                    if(clientfo.client == nowClient) {
                        xu = i;
                        break;
                    }
                }
            }
            return xu;
        }
        /// <summary>
        /// uid "0" marks a socket that never finished a connect. Such sockets are only logged, with
        /// no offline broadcast and no webim call.
        /// </summary>
        private void Clientduankai() {
            int oi = getXus();
            string uid = "0";
            if(oi > -1) {
                uid = AdminidArray[oi].ToString();
                webim.onoffline(uid,"0");//设置断开上线
                SocketArray[oi] = null;
                AdminidArray[oi] = null;
            }
            totalonline();
            if(uid != "0") sendall(uid,"offline");
            addmsg("客户端" + this.Receivefrom + "已断开");
        }
        private string iswebsocket(string str) {
            string msgstr = "";
            return msgstr;
        }
        #endregion
        #region 关闭
        /// <summary>
        /// Stops the accept thread first so no new client can be added while the existing sockets
        /// are closed. totalonline runs after the lists are cleared, so the label shows 0.
        /// </summary>
        public void closeserver() {
            if(!islisten) return;
            if(myThread != null) {
                myThread.Abort();
                myThread = null;
            }
            if(receiveThread != null) {
                receiveThread.Abort();
                receiveThread = null;
            }
            closeclient();
            totalonline();
            serverSocket.Close();
            islisten = false;
        }
        /// <summary>
        /// Closes every live socket and empties both lists, so slot numbers start from 0 again on
        /// the next start.
        /// </summary>
        private void closeclient() {
            int oj = SocketArray.Count;
            for(int i = 0;i < oj;i++) {
                clientfo = (clientInfo)this.SocketArray[i];
                if(clientfo != null) {
                    clientfo.client.Close();
                }
            }
            SocketArray.Clear();
            AdminidArray.Clear();
        }
        #endregion
        /// <summary>
        /// Parameterless delegate types used with BeginInvoke to run completion handlers on the UI
        /// thread.
        /// </summary>
        private delegate void myinvoke();
        private delegate void serverDelegate();
        #endregion


        /// <summary>
        /// Only the first line of the license file is read. If it is non-empty it must be an
        /// integer (otherwise Convert.ToInt32 throws); a value of 0 or less means no limit and
        /// hides the upgrade button. If the file is empty or missing, maxuser keeps its current
        /// value and the free-edition label is shown.
        /// </summary>
        private void getbanquan() {
            string path = @"C:\Windows\System32\ewawebilarock.txt";
            List<string> fileList = webim.getfile(path);
            int runLen = fileList.Count;
            string str = "";
            string maxuserstr = "";
            for(int i = 0;i < runLen;i++) {
                str = fileList[i];
                break;
            }
            if(str != "") {
                maxuser = Convert.ToInt32(str);
                maxuserstr = "正式版";
                if(maxuser > 0) {
                    maxuserstr += "(限" + maxuser + "用户)";
                } else {
                    maxuserstr += "(无用户限制)";
                    shengbtn.Visible = false;
                }
                this.banquan.Text = maxuserstr;
                this.banquan.ForeColor = Color.Green;
            } else {
                this.banquan.Text = "免费版(限30用户)";
                this.banquan.ForeColor = Color.Red;
            }
        }

        private void linkLabel1_LinkClicked(object sender,LinkLabelLinkClickedEventArgs e) {
            System.Diagnostics.Process.Start("http://www.oa-vendor.example");
        }



    }
}
