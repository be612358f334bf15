/*
 * Builds API URLs from the base address serverurl, sends GET requests that return either the
 * response body or an error text, reports a user's online state on a separate thread, and reads or
 * overwrites text files. geturl appends the fixed query string; onoffline adds uid and online and
 * hands the full URL to a new thread that just calls geturlstr.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Net.Sockets;

namespace runweb
{
    static class webim
    {
        //请求URL地址
        public static string serverurl = "";
        /// <summary>
        /// Appends "&amp;rand=", so strUrl must already contain a query string, as geturl output
        /// does. Failures never throw; they return "error:" plus the message, so callers must check
        /// for that prefix.
        /// </summary>
        public static string geturlstr(string strUrl)
        {
            //中途请求变量 等于最终返回时 错误信息
            string tempresult = "";
            try
            {
                Random ran = new Random();
                string RandKey = ran.Next().ToString();
                //创建一个get请求
                WebRequest re = WebRequest.Create(strUrl + "&rand=" + RandKey);
                // The timeout is in milliseconds: 999999 ms is about 16.7 minutes.
                re.Timeout = 999999;//超时
                using (WebResponse rs = re.GetResponse()) //请求回应获取,出错时也关闭
                using (StreamReader reader = new StreamReader(rs.GetResponseStream(), System.Text.Encoding.UTF8)) //读入回应流
                {
                    tempresult = reader.ReadToEnd();  //请求全部输出
                }
            }
            catch (Exception msg)
            {
                tempresult = "error:" + msg.Message;
            }
            Console.WriteLine(strUrl + "：" + tempresult);
            return tempresult;
        }
        //启动上线下线线程
        public static void onoffline(string uid,string online)
        {
            //请求URL地址
            String runurl = geturl("onoffline") + "&uid=" + uid + "&online=" + online;
            //使用线程上下线
            ParameterizedThreadStart job = new ParameterizedThreadStart(runonoffline);
            // A new thread is foreground by default, so a pending request keeps the process alive
            // until it finishes or times out.
            Thread thrd = new Thread(job);
            thrd.Name = "上线下线(" + uid + "):" + online;
            //启动线程
            thrd.Start(runurl);
        }
        //完整url获取
        public static string geturl(string act)
        {
            // serverurl is the window's 运行地址, set by mainForm.initset().
            string runurl = serverurl + "?m=api&d=webim&a=" + act + "&ajaxbool=true";
            return runurl;
        }
       
        //上下线线程调用
        private static void runonoffline(object runurl)
        {
            //请求数据
            geturlstr(runurl.ToString());
        }
        //从txt文件读取内容
        public static List<string> getfile(string path)
        {
            // A missing file or a read error both give an empty list, and the lines are decoded
            // with the system default encoding.
            List<string> listall = new List<string>();
            try
            {
                string line = "";
                if (File.Exists(path))
                {
                    using (StreamReader readers = new StreamReader(path, Encoding.Default))
                    {
                        while ((line = readers.ReadLine()) != null) listall.Add(line);
                    }
                }
            }
            catch (Exception)
            {

            }
            //返回值
            return listall;
        }
        //路径 内容
        public static void wirtefile(string path, string str)//写入Txt的内容
        {
            // FileMode.Create truncates an existing file or creates a new one. Unlike getfile,
            // errors here propagate to the caller.
            using (FileStream fs = new FileStream(path, FileMode.Create))
            using (StreamWriter mW = new StreamWriter(fs))
            {
                mW.Write(str);
                mW.Flush();
            }
        }
    }
}
