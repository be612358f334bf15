/*
 * Runs two separate TCP servers on the loopback address. socketserver.links binds port 8885 and
 * starts a thread that accepts clients, greets each one and gives it its own thread that echoes
 * back every block it receives; close stops that accept thread and the listener. websocket.links
 * takes over the calling thread with an accept loop on port 2000: for each client it starts one
 * asynchronous read, then waits on allDone until ReceiveCallback has built the WebSocket handshake
 * reply from that read and started sending it. serverSocket, islisten and allDone are static, so
 * every instance shares them.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Threading;
namespace runweb
{
    class socketserver
    {
        /// <summary>
        /// Static because the static ListenClientConnect reads it; links replaces it on each call.
        /// </summary>
        static Socket serverSocket;
        /// <summary>
        /// Status text for the caller: the bound endpoint after links succeeds, or the exception
        /// message after it fails.
        /// </summary>
        public string socketstring;
        /// <summary>
        /// Only reachable locally, since links binds to 127.0.0.1.
        /// </summary>
        static int myPort = 8885;   //端口  
        /// <summary>
        /// Set only after the listener thread starts, so close does nothing when links failed or
        /// was never called.
        /// </summary>
        static bool islisten = false;
        /// <summary>
        /// Per instance, unlike the static listener, so close must be called on the same instance
        /// that ran links.
        /// </summary>
        Thread myThread;
        /// <summary>
        /// If Bind fails, for example because the port is already in use, the catch stores the
        /// message and islisten stays false.
        /// </summary>
        public void links()
        {
            try
            {
                IPAddress ip = IPAddress.Parse("127.0.0.1");
                serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                serverSocket.Bind(new IPEndPoint(ip, myPort));  //绑定IP地址：端口  
                // Up to 15 connections can wait here while the accept thread is busy.
                serverSocket.Listen(15);    //设定最多15个排队连接请求  
                socketstring = "启用通信服务：" + serverSocket.LocalEndPoint.ToString();
                myThread = new Thread(ListenClientConnect);
                myThread.Start();
                // Reached only when binding, listening and starting the thread all succeeded.
                islisten = true;
            }
            catch (Exception e)
            {
                socketstring = "启用失败：" + e.Message;
            }
         
        }
        /// <summary>
        /// Only the accept thread and the listener are stopped; per-client receive threads keep
        /// running until their own peer disconnects or fails.
        /// </summary>
        public void close()
        {
            if (!islisten) return;
            myThread.Abort();
            serverSocket.Close();
            islisten = false;
        }

        /// <summary>  
        /// 监听客户端连接  
        /// </summary>  
        private static void ListenClientConnect()
        {
            // Has no exit of its own; it ends only when close aborts the thread or Accept throws.
            while (true)
            {
                // Blocks until a client connects and returns one socket per connection.
                Socket clientSocket = serverSocket.Accept();
                try
                {
                    // If the peer is already gone, the catch closes the socket and goes back to
                    // Accept without starting a receive thread.
                    clientSocket.Send(Encoding.ASCII.GetBytes("Server Say Hello"));
                }
                catch (Exception ex)//连上就已断开
                {
                    Console.WriteLine(ex.Message);
                    clientSocket.Close();
                    continue;
                }
                // Gets one thread per client, with the socket passed as the object parameter.
                Thread receiveThread = new Thread(ReceiveMessage);
                receiveThread.Start(clientSocket);
            }
        }

        /// <summary>  
        /// 接收消息  
        /// </summary>  
        /// <param name="clientSocket"></param>  
        private static void ReceiveMessage(object clientSocket)
        {
            Socket myClientSocket = (Socket)clientSocket;
            byte[] result = new byte[1024];//每个连接自己的接收缓冲区
            while (true)
            {
                try
                {
                    //通过clientSocket接收数据  
                    int receiveNumber = myClientSocket.Receive(result);
                    // A zero-byte read means the peer closed its side gracefully, so the socket is
                    // closed and the thread ends.
                    if (receiveNumber == 0)
                    {
                        myClientSocket.Close();
                        break;
                    }
                    // Decoded separately for each read, so a character split across two reads
                    // prints wrongly in the log.
                    string strs = Encoding.UTF8.GetString(result, 0, receiveNumber);
                    Console.WriteLine("客户端{0}说明：{1}", myClientSocket.RemoteEndPoint.ToString(), strs);
                    myClientSocket.Send(result, receiveNumber, SocketFlags.None);//原样回送收到的字节,跨两次接收的多字节字符不会变样
                }
                catch (Exception ex)
                {
                    // Any receive or send failure ends this client's thread after cleanup.
                    Console.WriteLine(ex.Message);
                    try
                    {
                        // Shuts down both directions before the socket is closed.
                        myClientSocket.Shutdown(SocketShutdown.Both);
                    }
                    catch (Exception) { }//连接被重置时Shutdown也会出错
                    myClientSocket.Close();
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Handles only the opening handshake of each connection; it answers one HTTP upgrade request
    /// per client.
    /// </summary>
    class websocket
    {
        /// <summary>
        /// Shared by links and ReceiveCallback. Being auto-reset, each Set releases one WaitOne and
        /// then returns to the unsignalled state.
        /// </summary>
        static AutoResetEvent allDone = new AutoResetEvent(false);
        //开启套接字监听  
        public void links()
        {

        // links never returns, so the thread that calls it is used up by the loop below.
        int portNumber = 2000;
        string spoint = "127.0.0.1";
        IPAddress ip = IPAddress.Parse(spoint);
        //创建终结点（EndPoint）  
        IPEndPoint ipLocal = new IPEndPoint(ip, portNumber);//用指定的端口和ip初始化  
        //创建socket并开始监听  
        Socket listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream,ProtocolType.Tcp); //创建一个socket对像，如果用udp协议，则要用SocketType.Dgram类型的套接字  
        listener.Bind(ipLocal); //绑定端口和ip  
        listener.Listen(0); //设定最多0个排队连接请求  
          
        // Has no try block, so exceptions from Bind, Listen or Accept pass to the caller and stop
        // the loop.
        while (true)//持续不断监听socket的请求  
        {  
            //程序阻塞到这里，直到有一个socket请求相应为止。然后继续向下执行  
            Socket socketForClient = listener.Accept();  
            if (socketForClient != null)  
            {  
                // A new state object for each client carries its socket and buffer into
                // ReceiveCallback.
                StateObject soc = new StateObject();  
                soc.workSocket = socketForClient;                 
                Console.WriteLine("Waiting for a connection...");  
                //开始通过clientsocket异步读取数据  
                socketForClient.BeginReceive(soc.buffer, 0, StateObject.BufferSize, SocketFlags.None, new AsyncCallback(ReceiveCallback), soc);  
                // Blocks until ReceiveCallback has finished, so only one handshake read is in flight
                // at a time.
                allDone.WaitOne();              //waitone:阻止当前线程，直到当前waitOne收到信号 。 关键点，立刻进入阻塞状态
            }  
        }

        }


		/// <summary> 
		/// Websocket握手过程中对Http头进行匹配替换与组装        握手过程 
		/// </summary> 
		/// <param name="ar">数据异步接收</param> 
		private static void ReceiveCallback(IAsyncResult ar) 
		{ 
			try 
			{ 
				// Gets back the state object passed to BeginReceive.
				StateObject soc = (StateObject)ar.AsyncState; 
				Socket handler = soc.workSocket; 
				Console.WriteLine("接收自：" + soc.workSocket.RemoteEndPoint.ToString()); 
				 
				// A result of 0 means the peer closed, so nothing is sent and only the finally
				// block runs.
				int read = handler.EndReceive(ar); 
				 
				if (read > 0) 
				{ 
					UTF8Encoding unicodeEncoding = new UTF8Encoding(); 
					// Only this first read, at most 1024 bytes, is examined; headers that arrive
					// later or beyond that length are not seen.
					string strContent = unicodeEncoding.GetString(soc.buffer, 0, read); 
					Console.WriteLine(strContent); 
					 
					string resultKey = String.Empty;  //规则表达式值变更字符串 
					 
					// A case-sensitive lazy match from "Sec-WebSocket-Key:" to the first CRLF;
					// group 1 holds the raw value.
					const string matchFilter = "Sec\\-WebSocket\\-Key:(.*?)\\r\\n"; 
					System.Text.RegularExpressions.Regex reKey = new System.Text.RegularExpressions.Regex(matchFilter); 
					System.Text.RegularExpressions.Match matchKey = reKey.Match(strContent); 
					if (matchKey.Groups.Count > 0) 
					{ 
						/*获取每个Http请求，带有Sec-WebSocket-Key的信息头，    Sec-WebSocket-Key是用来区分每一次的HTTP请求*/ 
						resultKey = System.Text.RegularExpressions.Regex.Replace(matchKey.Value, matchFilter, "$1").Trim(); 
					} 
					 
					Console.WriteLine("获取的客户端的KEY：" + resultKey); 
					 
					//根据RFC6455的标准，我们要拿Sec-WebSocket-Key，加上一段神奇字符串。"258EAFA5-E914-47DA-95CA-C5AB0DC85B11” 
					string KEY = Convert.ToBase64String(System.Security.Cryptography.SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(resultKey + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11"))); 
					// The 20-byte SHA-1 digest always encodes to 28 Base64 characters.
					Console.WriteLine("服务器端生成的KEY：" + KEY); 
     
				//创建HTTP响应报文	
				//回复完毕时必须添加\r\n指代最后的空行。
				StringBuilder responseContent = new StringBuilder();
				// Environment.NewLine is CRLF on Windows. The final extra NewLine produces the
				// empty line that ends the headers. The \b in the regex means
				// "Sec-WebSocket-Protocol: superchat, chat" gets the chat line, but "chatty" alone
				// does not.
				responseContent.Append("HTTP/1.1 101 Switching Protocols" + Environment.NewLine
					+ "Upgrade: websocket" + Environment.NewLine
					+ "Connection: Upgrade" + Environment.NewLine
					+ "Sec-WebSocket-Accept: " + KEY + Environment.NewLine
					+ (System.Text.RegularExpressions.Regex.IsMatch(strContent, "Sec\\-WebSocket\\-Protocol:[^\\r\\n]*\\bchat\\b") ? "Sec-WebSocket-Protocol: chat" + Environment.NewLine : "")//只在客户端请求了chat子协议时回复
					+ Environment.NewLine);
 
				Console.WriteLine("服务器端欲发送信息：\r\n" + responseContent.ToString());
				 
				//通过套接字发送信息给客户端程序 
				byte[] sendToClient = System.Text.Encoding.UTF8.GetBytes(responseContent.ToString()); 
				// Returns at once; SendCallback finishes the send later, so the finally below may
				// release the accept loop while the send is still in flight.
				soc.workSocket.BeginSend(sendToClient, 0, sendToClient.Length,SocketFlags.None, new AsyncCallback(SendCallback), soc); 
				} 
			} 
			catch (Exception ex) 
			{ 
				Console.WriteLine(ex.ToString()); 
			} 
			finally
			{
				// Signalled on every path, also when the peer reset before EndReceive, so the
				// accept loop always resumes.
				allDone.Set();
			}
		} 
		 
		/// <summary> 
		/// 套接字发送数据完成后回调函数 
		/// </summary> 
		/// <param name="ar">数据异步发送</param> 
		private static void SendCallback(IAsyncResult ar) 
		{ 
			try
			{
				// The same state object flows from ReceiveCallback through BeginSend into this
				// callback.
				StateObject soc = (StateObject)ar.AsyncState; 
				Socket handler = soc.workSocket; 
				// Throws if the peer dropped during the send; the catch logs it. No further
				// receive is started for this client in this class.
				handler.EndSend(ar); 
			
				Console.WriteLine("发送至：" + soc.workSocket.RemoteEndPoint.ToString() + " 结束。");
				Console.WriteLine("本应该握手成功的？！");
			}
			catch (Exception ex)//发送时对方已断开
			{
				Console.WriteLine(ex.ToString());
			}
		} 
    }
}
