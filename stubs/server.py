#!/usr/bin/env python3
"""Stand-in for the company's HTTP API and push server, which can't be had here.

It holds in memory the users of one organisation, the groups and their members, answers the
client's requests in the client's own request style, and pushes each group message to the
subscribed members over TCP. Start it with: python3 stubs/server.py
"""
import json
import socketserver
import threading
import uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

HTTP_PORT, PUSH_PORT = 8090, 8091
ORG = "DLR"
USERS = {"zhangsan": ("10001", "张三"), "lisi": ("10002", "李四"),
         "wangwu": ("10003", "王五"), "zhaoliu": ("10004", "赵六")}  # user code: uid, name
NAMES = dict(USERS.values())
tokens = {}       # uid: token of the last login
groups = {}       # ChatRoomName: {"topic", "members": [uid]}
subscribers = {}  # uid: push connections
lock = threading.Lock()


def ok(**data):
    return dict(baseResponse={"ret": 0}, **data)


def fail(ret, msg):
    return {"baseResponse": {"ret": ret, "errMsg": msg}}


def login(req):
    user = USERS.get(req.get("userName"))
    if not user:
        return fail(1, "unknown user")
    tokens[user[0]] = uuid.uuid4().hex
    return ok(uid=user[0], token=tokens[user[0]], nickName=user[1])


def logged_in(handler):
    def call(req):
        base = req.get("baseRequest", {})
        if tokens.get(base.get("uid")) != base.get("token"):
            return fail(-1, "token invalid")
        return handler(base["uid"], req)
    return call


def member_uids(req):
    return [m["uid"] for m in req.get("memberList", []) if m.get("uid") in NAMES]


@logged_in
def org_members(uid, req):
    return ok(Code=ORG, memberList=[{"Id": u, "Name": n} for u, n in NAMES.items()])


@logged_in
def create_group(uid, req):
    room = uuid.uuid4().hex[:12] + "@chatroom"
    groups[room] = {"topic": req.get("topic"), "members": list(dict.fromkeys([uid] + member_uids(req)))}
    return ok(ChatRoomName=room)


def in_group(handler):
    @logged_in
    def call(uid, req):
        group = groups.get(req.get("ChatRoomName"))
        if not group or uid not in group["members"]:
            return fail(2, "no such group")
        return handler(group, member_uids(req))
    return call


@in_group
def group_members(group, uids):
    return ok(memberList=[{"uid": u, "userName": u, "nickName": NAMES[u]} for u in group["members"]])


@in_group
def add_members(group, uids):
    group["members"] += [u for u in uids if u not in group["members"]]
    return ok()


@in_group
def delete_members(group, uids):
    group["members"] = [u for u in group["members"] if u not in uids]
    return ok()


def send_message(req):
    """Stands in for another member's client: {"from": user code, "ChatRoomName", "Content"}."""
    group, sender = groups.get(req.get("ChatRoomName")), USERS.get(req.get("from"), ("",))[0]
    if not group or sender not in group["members"]:
        return fail(2, "no such group")
    msg = {"Msg": {"ChatRoomName": req["ChatRoomName"], "Content": req.get("Content", ""),
                   "FromDisplayName": NAMES[sender], "MsgType": "TEXT"}}
    # The message's JSON travels as an escaped string in a "$" chunk.
    payload = json.dumps(json.dumps(msg, ensure_ascii=False), ensure_ascii=False).encode()
    chunk = b"$%d\r\n%s\r\n" % (len(payload), payload)
    sent = 0
    for uid in group["members"]:
        if uid == sender:
            continue
        for conn in subscribers.get(uid, []):
            try:
                conn.sendall(chunk)
                sent += 1
            except OSError:
                pass
    return ok(sent=sent)


ROUTES = {"/user/login": login, "/org/members": org_members, "/group/create": create_group,
          "/group/members": group_members, "/group/add": add_members,
          "/group/delete": delete_members, "/message/send": send_message}


class Api(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_GET(self):
        url = urlparse(self.path)
        if url.path != "/socket/nodes":
            return self.send_error(404)
        uid = parse_qs(url.query).get("k", [""])[0].split("@")[0]
        self.answer({"ret": 0, "data": {"server": "127.0.0.1:%d" % PUSH_PORT}} if uid in NAMES else {"ret": 1})

    def do_POST(self):
        route = ROUTES.get(self.path)
        if not route:
            return self.send_error(404)
        req = json.loads(self.rfile.read(int(self.headers["Content-Length"])))
        with lock:
            self.answer(route(req))

    def answer(self, body):
        data = json.dumps(body, ensure_ascii=False).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json;charset=UTF-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


class Push(socketserver.BaseRequestHandler):
    """Reads the "sub" command and the heartbeats "h" of one client."""

    def handle(self):
        buf, uid = b"", None
        try:
            while True:
                data = self.request.recv(1024)
                if not data:
                    break
                buf += data
                while buf.startswith(b"h"):
                    buf = buf[1:]
                parts = buf.split(b"\r\n")
                if buf.startswith(b"*") and len(parts) >= 2 * int(parts[0][1:]) + 2:
                    count = int(parts[0][1:])
                    args = [p.decode() for p in parts[2:2 * count + 1:2]]
                    buf = b"\r\n".join(parts[2 * count + 1:])
                    if args[0] == "sub":
                        uid = args[1].split("_")[0]
                        with lock:
                            subscribers.setdefault(uid, []).append(self.request)
        finally:
            if uid:
                with lock:
                    subscribers[uid].remove(self.request)


if __name__ == "__main__":
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    socketserver.ThreadingTCPServer.daemon_threads = True
    push = socketserver.ThreadingTCPServer(("127.0.0.1", PUSH_PORT), Push)
    threading.Thread(target=push.serve_forever, daemon=True).start()
    ThreadingHTTPServer.allow_reuse_address = True
    print("stand-in: API on 127.0.0.1:%d, push on 127.0.0.1:%d" % (HTTP_PORT, PUSH_PORT), flush=True)
    ThreadingHTTPServer(("127.0.0.1", HTTP_PORT), Api).serve_forever()
