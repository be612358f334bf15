#!/usr/bin/env python3
# Stand-in for the OA web server that runweb talks to (运行地址, webim.serverurl); the real server can't be had here.
# It answers only what the program asks for, by the query string, on any path:
#   a=base&m=taskrun                      today's task list, from the task file read at every request
#   d=taskrun&m=M&a=A&mid=..&sid=..       runs a task: "success" while the task file still holds task M,A with that mid
#   m=api&d=webim&a=onoffline&uid=&online= records a user's online state by printing it
#   m=api&d=webim&a=upgrade&key=          the licence check: it always refuses
# Usage: python3 stubs/oaserver.py PORT TASKFILE   (listens on 127.0.0.1:PORT)
# Task file lines: HH:mm:ss|名称|m,a|mid|sid
import sys
from datetime import datetime
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, parse_qs

taskfile = sys.argv[2]


def readtasks():
    tasks = []
    with open(taskfile, encoding="utf-8") as f:
        for line in f:
            parts = line.strip().split("|")
            if len(parts) == 5:
                tasks.append(parts)
    return tasks


def tasklist():
    now = datetime.now()
    today = []
    for time, name, ma, mid, sid in readtasks():
        at = datetime.combine(now.date(), datetime.strptime(time, "%H:%M:%S").time())
        if at > now:
            today.append((at, "|".join([at.strftime("%Y-%m-%d %H:%M:%S"), name, ma, mid, sid])))
    return "@".join(line for at, line in sorted(today))


def runtask(q):
    ma = q.get("m", "") + "," + q.get("a", "")
    print("task", datetime.now().strftime("%H:%M:%S"), ma, "mid=" + q.get("mid", ""), "sid=" + q.get("sid", ""), flush=True)
    if any(t[2] == ma and t[3] == q.get("mid") for t in readtasks()):
        return "success"
    return "error:没有任务" + ma


def answer(q):
    if q.get("d") == "taskrun":
        return runtask(q)
    if q.get("a") == "base" and q.get("m") == "taskrun":
        return tasklist()
    if q.get("m") == "api" and q.get("d") == "webim" and q.get("a") == "onoffline":
        print("online", q.get("uid"), q.get("online"), flush=True)
        return "success"
    if q.get("m") == "api" and q.get("d") == "webim" and q.get("a") == "upgrade":
        print("upgrade", q.get("key"), "refused", flush=True)
        return "注册码无效"
    return "error:不支持的请求"


class handler(BaseHTTPRequestHandler):
    def do_GET(self):
        q = {k: v[0] for k, v in parse_qs(urlsplit(self.path).query).items()}
        body = answer(q).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, format, *args):
        pass


if __name__ == "__main__":
    server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), handler)
    print("oaserver on 127.0.0.1:" + sys.argv[1], flush=True)
    server.serve_forever()
