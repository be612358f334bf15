/*
 * Runs a Python HTTP server script as a child process on a free loopback port, passing it a task
 * file, and collects each line it prints so tests can check which requests it received. The
 * constructor writes the tasks first, finds the script by walking up from the test binary's
 * folder, starts python3 and waits up to 30 seconds for the startup line. config builds a settings
 * text for the main window that points at this server's URL.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace runweb.Tests {
    // stubs/oaserver.py started on a free loopback port with a task file the test writes; what it prints is kept in lines
    class oastub:IDisposable {
        public int port;
        public string url;
        public string taskfile = Path.GetFullPath("tasks-test.txt");
        public List<string> lines = new List<string>();
        private Process process;

        public oastub(params string[] tasks) {
            settasks(tasks);
            port = freeport();
            url = "http://127.0.0.1:" + port + "/rock/";
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while(!File.Exists(Path.Combine(dir,"stubs","oaserver.py"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            ProcessStartInfo info = new ProcessStartInfo("python3","\"" + Path.Combine(dir,"stubs","oaserver.py") + "\" " + port + " \"" + taskfile + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            process = Process.Start(info);
            // Output arrives on a thread-pool thread, so lines is locked both here and in has.
            process.OutputDataReceived += (s,e) => { if(e.Data != null) lock(lines) lines.Add(e.Data); };
            process.BeginOutputReadLine();
            Assert.True(apphost.waitfor(() => has("oaserver on"),30000),"oaserver did not start");
        }

        public static int freeport() {
            // Binding to port 0 makes the system choose an unused port, which is read back and
            // then released.
            TcpListener l = new TcpListener(IPAddress.Loopback,0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
        // tasks: seconds from now, name, "m,a", mid
        public static string task(int seconds,string name,string ma,string mid) {
            // For example, with seconds = 3 at 10:00:00 the line reads
            // 10:00:03|name|flow,daily|1|0.
            return DateTime.Now.AddSeconds(seconds).ToString("HH:mm:ss") + "|" + name + "|" + ma + "|" + mid + "|0";
        }
        public void settasks(params string[] tasks) {
            File.WriteAllLines(taskfile,tasks);
        }
        public bool has(string s) {
            lock(lines) return lines.Any(l => l.Contains(s));
        }
        // the window's settings file, pointing it at this stand-in
        public string config(int port = 4552) {
            return "URL:" + url + "\nIP:127.0.0.1\nTOKEN:\nPORT:" + port;
        }

        public void Dispose() {
            process.Kill();
            File.Delete(taskfile);
        }
    }
}
