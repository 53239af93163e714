#!/usr/bin/env python3
"""Stand-in for the InfoBlast SMS gateway's HTTP API (the "InfoBlast" template of 032_garviNia), on 127.0.0.1.

- POST /Login (username=..&password=<sha1 hex of the password>): answers <rsp status="ok"><sessionid>..</sessionid></rsp>
  with a fresh session id.
- POST /Send, a form body (username, password as sha1 hex, msgtype, message, to, hashkey, filename, transcid), or for
  msgtype=voice a multipart body (boundary from the Content-Type) whose first part is the form and second the audio in
  base64. hashkey is the sha1 hex of username + password + the number. A session id sent in the "sessionid" header
  must be one /Login gave. Success: <rsp status="ok">ID</rsp> with a fresh id; a fault:
  <rsp status="fail"><err returncode="N" desc=".."/></rsp> (-2 login, -3 hashkey, -4 no number, -5 msgtype).
Control, for tests or by hand:
- GET /messages: one line per accepted message: id, session id or "-", msgtype, to, transcid, message; a voice
  message adds its filename, content type and audio size.
Usage: python3 infoblast.py <port> <username> <password>
"""
import base64
import hashlib
import sys
import threading
import urllib.parse
import uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

USER, PASSWORD = sys.argv[2], sys.argv[3]
ERRORS = {-2: "Login error", -3: "Wrong hashkey", -4: "No destination number", -5: "Invalid msgtype"}
sessions = set()
messages = []
lock = threading.Lock()


def sha1(text):
    return hashlib.sha1(text.encode()).hexdigest()


def fail(code):
    return '<rsp status="fail"><err returncode="%d" desc="%s"/></rsp>' % (code, ERRORS[code])


def split_multipart(body, boundary):
    """The form part and the audio part (headers, content) of a voice message."""
    parts = []
    for chunk in body.split(b"--" + boundary.encode()):
        if b"\r\n\r\n" in chunk:
            head, content = chunk.split(b"\r\n\r\n", 1)
            headers = dict(line.split(": ", 1) for line in head.decode().strip().split("\r\n") if ": " in line)
            parts.append((headers, content[:-2] if content.endswith(b"\r\n") else content))
    return parts


def send(headers, body):
    ctype = headers.get("Content-Type", "")
    audio = None
    if ctype.startswith("multipart/form-data"):
        parts = split_multipart(body, ctype.split("boundary=", 1)[1].strip('"'))
        if len(parts) < 2:
            return fail(-5)
        form = dict(urllib.parse.parse_qsl(parts[0][1].decode()))
        audio = (parts[1][0].get("Content-Type", ""), len(base64.b64decode(parts[1][1])))
    else:
        form = dict(urllib.parse.parse_qsl(body.decode()))
    session = headers.get("sessionid")
    to = form.get("to", "")
    if form.get("username") != USER or form.get("password") != sha1(PASSWORD) or (session and session not in sessions):
        return fail(-2)
    if not to:
        return fail(-4)
    if form.get("hashkey") not in (sha1(USER + PASSWORD + to), sha1(USER + PASSWORD + "+" + to)):
        return fail(-3)
    if form.get("msgtype") not in ("text", "voice") or (form.get("msgtype") == "voice") != (audio is not None):
        return fail(-5)
    msgid = "IB" + uuid.uuid4().hex
    line = "%s %s %s %s %s %s" % (msgid, session or "-", form["msgtype"], to, form.get("transcid", ""), form.get("message", ""))
    if audio:
        line += " %s %s %d" % (form.get("filename", ""), audio[0], audio[1])
    with lock:
        messages.append(line)
    return '<rsp status="ok">%s</rsp>' % msgid


def login(body):
    form = dict(urllib.parse.parse_qsl(body.decode()))
    if form.get("username") != USER or form.get("password") != sha1(PASSWORD):
        return fail(-2)
    session = uuid.uuid4().hex
    with lock:
        sessions.add(session)
    return '<rsp status="ok"><sessionid>%s</sessionid></rsp>' % session


class Handler(BaseHTTPRequestHandler):
    def log_message(self, *args):
        pass

    def answer(self, code, text):
        data = text.encode("cp1252")
        self.send_response(code)
        self.send_header("Content-Type", "text/xml" if text.startswith("<") else "text/plain")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        if self.path == "/messages":
            with lock:
                return self.answer(200, "".join(m + "\n" for m in messages))
        self.answer(404, "")

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        path = urllib.parse.urlparse(self.path).path
        if path == "/Login":
            return self.answer(200, login(body))
        if path == "/Send":
            return self.answer(200, send(self.headers, body))
        self.answer(404, "")


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
