#!/usr/bin/env python3
"""Stand-in for the Fenraria web services that 042 (OzUtilFenraria) calls, on 127.0.0.1.

SOAP 1.1 document/literal, namespace http://webservice.fenraria.com.br, child elements unqualified;
the service is told by the path (.../WSManager, WSSend, WSSendTest, WSReceive). Every answer's
<return> holds result (100 Ok, 92 AuthFail, 93 IncorrectParameters) and resultDesc.
- WSManager getAuthentication(login, password): a fresh token and lastUpdate (now);
- WSSend sendMessage(token, from, to, id, schedule, type, validity, expire, msg): stores the message
  under its id with status 3 (sent); WSSendTest answers the same but stores nothing;
- WSReceive messageReceiveCount(token): MOsCount; messageReceive(token, quantity): up to quantity
  queued incoming messages (mos: sender, datetime, msg), removed from the queue;
  getMessageStatusById(token, id): status of the message (93 for an unknown id).
Control, for tests or by hand:
- GET  /messages: one line per stored message: id, from, to, status, text.
- POST /mo?from=<number>&text=..: queues an incoming message.
- POST /status?id=<id>&code=<status>: sets a message's status (5 delivered, 6 rejected, 7 expired, 8 removed).
Usage: python3 fenraria.py <port> <login> <password>
"""
import sys
import threading
import time
import urllib.parse
import uuid
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

LOGIN, PASSWORD = sys.argv[2], sys.argv[3]
NS = "http://webservice.fenraria.com.br"
tokens, messages, mos = set(), {}, []
lock = threading.Lock()


def fields(**values):
    return "".join("<%s>%s</%s>" % (k, escape(str(v)), k) for k, v in values.items())


def call(service, op, p):
    if op == "getAuthentication":
        if (p.get("login"), p.get("password")) != (LOGIN, PASSWORD):
            return fields(result=92, resultDesc="AuthFail")
        token = uuid.uuid4().hex
        with lock:
            tokens.add(token)
        return fields(result=100, resultDesc="Ok", token=token, lastUpdate=time.strftime("%Y-%m-%dT%H:%M:%S"))
    if p.get("token") not in tokens:
        return fields(result=92, resultDesc="AuthFail")
    with lock:
        if op == "sendMessage":
            if not p.get("to", "").lstrip("+").isdigit():
                return fields(result=93, resultDesc="IncorrectParameters: to")
            if service == "WSSend":
                messages[p["id"]] = [p["from"], p["to"], 3, p.get("msg", "")]
            return fields(result=100, resultDesc="Ok")
        if op == "messageReceiveCount":
            return fields(result=100, resultDesc="Ok", MOsCount=len(mos))
        if op == "messageReceive":
            taken = mos[:int(p.get("quantity", "0"))]
            del mos[:len(taken)]
            return fields(result=100, resultDesc="Ok") + "".join("<mos>%s</mos>" % fields(sender=s, datetime=d, msg=m) for s, d, m in taken)
        if op == "getMessageStatusById":
            if p.get("id") not in messages:
                return fields(result=93, resultDesc="IncorrectParameters: id")
            return fields(result=100, resultDesc="Ok", status=messages[p["id"]][2])
    raise ValueError("unknown operation " + op)


class Handler(BaseHTTPRequestHandler):
    def reply(self, code, body, ctype="text/xml; charset=utf-8"):
        data = body.encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        with lock:
            self.reply(200, "".join("%s %s %s %s %s\n" % ((k,) + tuple(v)) for k, v in messages.items()), "text/plain; charset=utf-8")

    def do_POST(self):
        url = urllib.parse.urlparse(self.path)
        data = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        q = dict(urllib.parse.parse_qsl(url.query))
        with lock:
            if url.path == "/mo":
                mos.append((q["from"], time.strftime("%Y-%m-%d %H:%M:%S"), q["text"]))
                return self.reply(200, "queued", "text/plain")
            if url.path == "/status":
                messages[q["id"]][2] = int(q["code"])
                return self.reply(200, "set", "text/plain")
        request = ET.fromstring(data).find("{http://schemas.xmlsoap.org/soap/envelope/}Body")[0]
        op = request.tag.split("}")[-1]
        try:
            out = call(url.path.rstrip("/").split("/")[-1], op, {c.tag: c.text or "" for c in request})
            self.reply(200, '<S:Envelope xmlns:S="http://schemas.xmlsoap.org/soap/envelope/"><S:Body><ns2:%sResponse xmlns:ns2="%s"><return>%s</return></ns2:%sResponse></S:Body></S:Envelope>' % (op, NS, out, op))
        except ValueError as e:
            self.reply(500, '<S:Envelope xmlns:S="http://schemas.xmlsoap.org/soap/envelope/"><S:Body><S:Fault><faultcode>S:Client</faultcode><faultstring>%s</faultstring></S:Fault></S:Body></S:Envelope>' % escape(str(e)))

    def log_message(self, *args):
        pass


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
