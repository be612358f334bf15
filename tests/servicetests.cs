/*
 * Tests the main window's message service over raw TCP sockets, along with the standalone
 * socketserver and websocket classes. client sends UTF-8 text and collects everything it receives.
 * start opens the window against the Python server and presses the service button. logon sends a
 * connect message and waits for the reply, which carries the connection's order number. Message
 * fields are joined by @@@, and phpsend fields separate their groups with $$$. Each test uses a
 * fresh free port and disposes sockets, window and server process in reverse order.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace runweb.Tests {
    // a message-service client: a plain socket that sends one message at a time and keeps all it receives
    class client:IDisposable {
        public Socket socket = new Socket(AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.Tcp);
        public string got = "";
        public bool closed = false;

        public client(int port,string msg = null) {
            socket.Connect(IPAddress.Loopback,port);
            if(msg != null) send(msg);
        }
        public void send(string msg) {
            socket.Send(Encoding.UTF8.GetBytes(msg));
        }
        private void read(int ms) {
            byte[] buffer = new byte[65536];
            // Waits up to ms for data and reads at most 65536 bytes per call; a zero-byte read
            // means the peer has closed, and after that no further reads are attempted.
            if(closed || !socket.Poll(ms * 1000,SelectMode.SelectRead)) return;
            int n = socket.Receive(buffer);
            if(n == 0) closed = true;
            got += Encoding.UTF8.GetString(buffer,0,n);
        }
        // true once what it received holds s
        public bool waitfor(string s) {
            return apphost.waitfor(() => { read(50); return got.Contains(s); });
        }
        // true once the server has closed the connection
        public bool waitclosed() {
            return apphost.waitfor(() => { read(50); return closed; });
        }
        // the connection is reset (RST), not closed
        public void reset() {
            // Linger enabled with a zero timeout makes Close send RST instead of an orderly FIN,
            // so the server sees a connection error rather than a normal close.
            socket.LingerState = new LingerOption(true,0);
            socket.Close();
        }
        public void Dispose() {
            socket.Close();
        }
    }

    public class servicetests {
        private static apphost start(oastub oa,int port) {
            apphost app = new apphost(oa.config(port));
            app.click("websocket");
            Assert.True(app.waitmsg("启用通信服务：127.0.0.1:" + port));
            return app;
        }
        private static client logon(int port,string uid,string num,string xu) {
            // The connect fields are uid, "id" followed by uid, and num; the reply must echo
            // connect with the expected order number xu and that same id.
            client c = new client(port,"connect@@@" + uid + "@@@id" + uid + "@@@" + num);
            Assert.True(c.waitfor("connect@@@" + xu + "@@@id" + uid),"uid " + uid + ": " + c.got);
            return c;
        }

        [Fact]
        public void logon_is_answered_counted_and_told_to_the_others() {
            int port = oastub.freeport();
            using(oastub oa = new oastub())
            using(apphost app = start(oa,port))
            using(client a = logon(port,"7","n1","0"))
            using(client b = logon(port,"8","n2","1")) {
                // Only the earlier client is told about the newcomer; b receives no online notice
                // at all, neither for a nor for itself.
                Assert.True(a.waitfor("receive@@@8@@@online"));
                Assert.DoesNotContain("online",b.got);
                Assert.Equal("在线：2人",app.text("onlinetext"));
                // The Python server prints each status report it receives, so these lines show
                // that uids 7 and 8 were both reported with 1.
                Assert.True(apphost.waitfor(() => oa.has("online 7 1") && oa.has("online 8 1")));

                app.form.BeginInvoke(new Action(() => Thread.Sleep(500)));//two log on while the window is busy
                using(client c = new client(port,"connect@@@9@@@id9@@@n"))
                using(client d = new client(port,"connect@@@10@@@id10@@@n")) {
                    // Both connects queue up while the UI thread sleeps, yet each client must get
                    // the reply to its own connect and never the other's.
                    Assert.True(c.waitfor("@@@id9"),c.got);
                    Assert.True(d.waitfor("@@@id10"),d.got);
                    Assert.DoesNotContain("id10",c.got);
                }
            }
        }

        [Fact]
        public void same_uid_elsewhere_closes_the_old_logon() {
            int port = oastub.freeport();
            using(oastub oa = new oastub())
            using(apphost app = start(oa,port))
            using(client a = logon(port,"7","n1","0"))
            using(client b = logon(port,"7","n2","0")) {
                // A second logon with the same uid makes the server send connectclose to the older
                // connection, and the count stays at 1.
                Assert.True(a.waitfor("connectclose@@@7@@@您的用户已在别的地方登录"));
                Assert.Equal("在线：1人",app.text("onlinetext"));
            }
        }

        [Fact]
        public void free_version_refuses_the_31st_user() {
            int port = oastub.freeport();
            using(oastub oa = new oastub())
            using(apphost app = start(oa,port)) {
                // Logs on uids 1 to 30 in order, expecting order numbers 0 to 29; uid 30, for
                // example, gets 29.
                client[] clients = Enumerable.Range(1,30).Select(i => logon(port,i + "","n","" + (i - 1))).ToArray();
                Assert.Equal("在线：30人",app.text("onlinetext"));
                using(client c = new client(port,"connect@@@31@@@id31@@@n")) {
                    // The 31st connection receives a refusal and is then closed by the server
                    // without ever getting a connect reply, so the count stays at 30.
                    Assert.True(c.waitfor("connectclose@@@31@@@连接用户数已经超出系统了"));
                    Assert.True(c.waitclosed());
                    Assert.DoesNotContain("connect@@@",c.got);
                }
                Assert.Equal("在线：30人",app.text("onlinetext"));
                foreach(client c in clients) c.Dispose();
            }
        }

        [Fact]
        public void send_to_listed_ids_to_all_and_phpsend() {
            int port = oastub.freeport();
            using(oastub oa = new oastub())
            using(apphost app = start(oa,port))
            using(client a = logon(port,"7","n","0"))
            using(client b = logon(port,"8","n","1"))
            using(client c = logon(port,"9","n","2")) {
                // The send fields are sender uid, comma-separated target uids and text; the sender
                // does not get its own message when only others are listed.
                a.send("send@@@7@@@8,9@@@你好");
                Assert.True(b.waitfor("receive@@@7@@@你好"));
                Assert.True(c.waitfor("receive@@@7@@@你好"));
                Assert.DoesNotContain("你好",a.got);

                // With all as the target, every online client receives the text, the sender
                // included.
                a.send("send@@@7@@@all@@@大家好");
                Assert.True(a.waitfor("receive@@@7@@@大家好"));
                Assert.True(b.waitfor("receive@@@7@@@大家好"));
                Assert.True(c.waitfor("receive@@@7@@@大家好"));

                // Sender, receiver and content groups are matched by position: sender 1 sends x to
                // 8 and sender 2 sends y to 9, so b must not receive y, and the server closes the
                // phpsend connection after delivering.
                using(client p = new client(port,"phpsend@@@1$$$2@@@8$$$9@@@x$$$y")) {
                    Assert.True(b.waitfor("receive@@@1@@@x"));
                    Assert.True(c.waitfor("receive@@@2@@@y"));
                    Assert.DoesNotContain("@@@y",b.got);
                    Assert.True(p.waitclosed());
                }
                using(client p = new client(port,"phpsend@@@1@@@8$$$9@@@z")) {//more id groups than contents
                    // Group 8 still receives content z from sender 1, and the connection is closed
                    // as before.
                    Assert.True(b.waitfor("receive@@@1@@@z"));
                    Assert.True(p.waitclosed());
                }
            }
        }

        [Fact]
        public void tasklinks_is_answered_and_shell_restarts_the_task_list() {
            int port = oastub.freeport();
            using(oastub oa = new oastub(oastub.task(600,"任务一","flow,daily","1")))
            using(apphost app = start(oa,port)) {
                using(client t = new client(port,"tasklinks@@@x")) {
                    // tasklinks is echoed back to the client and is not logged in the window's
                    // message box.
                    Assert.True(t.waitfor("tasklinks@@@x"));
                    Assert.DoesNotContain("tasklinks",app.text("textBox1"));
                }
                using(client s = new client(port,"shell@@@taskrestart")) {
                    // The shell command is echoed, the connection is closed, and the window
                    // reloads its task list, logging the refresh line and a count of 1 for the
                    // task set 600 seconds ahead.
                    Assert.True(s.waitfor("shell@@@taskrestart"));
                    Assert.True(s.waitclosed());
                }
                Assert.True(app.waitmsg("启动完成,今日还有1条"));
                Assert.Contains("刷新列表中...",app.text("textBox1"));
            }
        }

        [Fact]
        public void a_client_that_closes_is_seen_to_leave() {
            int port = oastub.freeport();
            using(oastub oa = new oastub())
            using(apphost app = start(oa,port))
            using(client a = logon(port,"7","n","0")) {
                client b = logon(port,"8","n","1");
                Assert.True(a.waitfor("receive@@@8@@@online"));
                // An orderly close must tell the remaining clients that uid 8 went offline, log a
                // disconnect, lower the count, and make the Python server print a report of 0 for
                // uid 8.
                b.Dispose();
                Assert.True(a.waitfor("receive@@@8@@@offline"));
                Assert.True(app.waitmsg("已断开"));
                Assert.Equal("在线：1人",app.text("onlinetext"));
                Assert.True(apphost.waitfor(() => oa.has("online 8 0")));

                client c = logon(port,"9","n","2");
                // A reset raises an error on the server side instead of a zero-byte read, and it
                // must still be handled as a departure.
                c.reset();
                Assert.True(a.waitfor("receive@@@9@@@offline"));
                Assert.Equal("在线：1人",app.text("onlinetext"));

                // Twenty bare connections are reset before sending anything; the next logon still
                // gets order number 3, so those connections took no number and the listener keeps
                // accepting.
                for(int i = 0;i < 20;i++) new client(port).reset();//connects and drops at once
                using(client d = logon(port,"10","n","3")) { }
            }
        }

        [Fact]
        public void stop_closes_the_clients_and_the_listener() {
            int port = oastub.freeport();
            using(oastub oa = new oastub())
            using(apphost app = start(oa,port))
            using(client a = logon(port,"7","n","0")) {
                // Stopping must close the live connection, stop the listener so that a new connect
                // fails with SocketException, and reset the count to 0.
                app.click("stopserver");
                Assert.True(app.waitmsg("通信停止"));
                Assert.True(a.waitclosed());
                Assert.Throws<SocketException>(() => new client(port));
                Assert.Equal("在线：0人",app.text("onlinetext"));
            }
        }

        [Fact]
        public void start_on_a_port_already_taken_fails() {
            TcpListener taken = new TcpListener(IPAddress.Loopback,0);
            taken.Start();
            try {
                // The settings hold only a port, and a listener already holds that port, so
                // starting the service must fail and log the failure text.
                using(apphost app = new apphost("PORT:" + ((IPEndPoint)taken.LocalEndpoint).Port)) {
                    app.click("websocket");
                    Assert.True(app.waitmsg("启用失败："));
                }
            } finally {
                taken.Stop();
            }
        }

        [Fact]
        public void socketserver_greets_echoes_and_stops() {
            // The server runs without the window and listens on port 8885; every time a client
            // sends text, what it has received must contain the greeting directly followed by that
            // text.
            socketserver server = new socketserver();
            server.links();
            using(client c = new client(8885)) {
                Assert.True(c.waitfor("Server Say Hello"));
                c.send("你好");
                Assert.True(c.waitfor("Server Say Hello你好"));
            }
            // Connections reset before the greeting is written must not stop the server, so a
            // later client still gets both the greeting and the echo.
            for(int i = 0;i < 20;i++) new client(8885).reset();//connects and drops before the greeting
            using(client c = new client(8885,"再见")) {
                Assert.True(c.waitfor("Server Say Hello再见"));
            }
            server.close();
            Assert.Throws<SocketException>(() => new client(8885));
        }

        [Fact]
        public void websocket_answers_the_opening_handshake() {
            // links runs on a background thread, and the test retries connecting to port 2000
            // until something is listening.
            Thread t = new Thread(() => new websocket().links());
            t.IsBackground = true;
            t.Start();
            client c = null;
            Assert.True(apphost.waitfor(() => { try { c = new client(2000); return true; } catch(SocketException) { return false; } }));
            c.reset();//a client that drops before it sends
            // The request leaves out the closing blank line so that each use can add headers
            // before ending it.
            string request = "GET /chat HTTP/1.1\r\nHost: 127.0.0.1:2000\r\nUpgrade: websocket\r\nConnection: Upgrade\r\n"
                + "Sec-WebSocket-Key: dGhlIHNhbXBsZSBub25jZQ==\r\nSec-WebSocket-Version: 13\r\n";
            using(c = new client(2000,request + "\r\n")) {
                // The expected accept value is derived from the sent key as the WebSocket
                // handshake standard requires, and no subprotocol header is returned when the
                // request names none.
                Assert.True(c.waitfor("Sec-WebSocket-Accept: s3pPLMBiTxaQ9kYGzzhZRbK+xOo="),c.got);
                Assert.StartsWith("HTTP/1.1 101 Switching Protocols",c.got);
                Assert.DoesNotContain("Sec-WebSocket-Protocol",c.got);
            }
            using(c = new client(2000,request + "Sec-WebSocket-Protocol: chat\r\n\r\n")) {
                // When the request offers a subprotocol, the reply must name it.
                Assert.True(c.waitfor("Sec-WebSocket-Protocol: chat"),c.got);
            }
        }
    }
}
