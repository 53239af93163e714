#!/usr/bin/env python3
"""Stand-in for Sonofon's CPA "HyDra" SMS service, the peer of 006_torneLioSonofonDenmark.

Push side, on 127.0.0.1:<port>: a submit is one XML document over TCP (no framing; it ends with
</root>). The document must be well-formed XML (HTML's named entities such as &aelig; allowed, as the
connection writes Danish letters that way) and carry authentication/userName, cpaMessage/seqNo and
listMsisdn/msisdn@no, and a msg (text or <raw dcs="..">hex</raw>). An accepted submit gets a fresh id,
is printed as "submit <id> <user> <msisdn> <seqNo> <type> <text or dcs:hex>" on stdout and answered
<root><status>true</status><msgId>id</msgId></root>; a refused one gets
<root><status>false</status><error code="..">reason</error></root>.
Incoming side, on request: a stdin line "mo <subscriber> <service number> <text>" posts the message
to the connection's receive URL as the form fields userid, sno and sms (iso-8859-1) and prints
"mo-reply <HTTP status> <body>".
Usage: python3 sonofon.py <port> <receive URL of the connection>
"""
import itertools
import re
import socketserver
import sys
import threading
import urllib.parse
import urllib.request
import xml.etree.ElementTree as ET
from html.entities import name2codepoint

ids = itertools.count(1000)


def judge(data):
    data = re.sub(rb"&([A-Za-z]+);", lambda m: b"&#%d;" % name2codepoint[m.group(1).decode()]
                  if m.group(1).decode() in name2codepoint else m.group(0), data)
    try:
        root = ET.fromstring(data)
    except ET.ParseError as e:
        return 1, "malformed XML: %s" % e
    user = root.findtext("authentication/userName")
    seq = root.findtext("cpaMessage/seqNo")
    msisdn = root.find("cpaMessage/listMsisdn/msisdn")
    msg = root.find("cpaMessage/msg")
    if not user:
        return 2, "authentication failed: no userName"
    if seq is None or msisdn is None or not msisdn.get("no") or msg is None:
        return 3, "seqNo, msisdn or msg missing"
    raw = msg.find("raw")
    text = "%s:%s" % (raw.get("dcs"), raw.text) if raw is not None else (msg.text or "")
    msg_id = next(ids)
    print("submit %d %s %s %s %s %s" % (msg_id, user, msisdn.get("no"), seq,
                                        root.findtext("cpaMessage/type"), text), flush=True)
    return 0, str(msg_id)


class Push(socketserver.StreamRequestHandler):
    def handle(self):
        data = b""
        while b"</root>" not in data:
            chunk = self.request.recv(4096)
            if not chunk:
                return
            data += chunk
        code, text = judge(data)
        if code == 0:
            answer = "<root><status>true</status><msgId>%s</msgId></root>" % text
        else:
            answer = '<root><status>false</status><error code="%d">%s</error></root>' % (
                code, text.replace("&", "&amp;").replace("<", "&lt;"))
        self.wfile.write(answer.encode("iso-8859-1", "replace"))


def incoming(receive_url):
    for line in sys.stdin:
        parts = line.rstrip("\r\n").split(" ", 3)
        if len(parts) < 4 or parts[0] != "mo":
            continue
        body = urllib.parse.urlencode({"userid": parts[1], "sno": parts[2], "sms": parts[3]},
                                      encoding="iso-8859-1").encode("ascii")
        try:
            with urllib.request.urlopen(receive_url, body, timeout=10) as r:
                print("mo-reply %d %s" % (r.status, r.read().decode("iso-8859-1").strip()), flush=True)
        except Exception as e:
            print("mo-reply error %s" % e, flush=True)


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    server = Server(("127.0.0.1", int(sys.argv[1])), Push)
    threading.Thread(target=incoming, args=(sys.argv[2],), daemon=True).start()
    print("listening", server.server_address[1], flush=True)
    server.serve_forever()
