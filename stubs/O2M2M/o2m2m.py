#!/usr/bin/env python3
"""Stand-in for O2 Czech Republic's M2M SMS interface (framework 3.2, sms 3.0, aggregation 1.5), on 127.0.0.1.

The partner's side of each call is signed: auth type="hash" holds Base64(HMAC-SHA1(password, "client:from-id")).
- POST .../receiver: an MT request (or an aggregated one wrapping up to 50 requests) as XML; each request's
  signature and recipient are checked, the SMS stored under its from-id, and 200 answered; a bad signature gets
  403, a bad recipient or XML 400.
- GET .../sender: the oldest waiting incoming SMS or delivery report as a signed request, or an empty body.
- GET .../confirm: the one last handed out by sender is taken off the queue (until then sender repeats it).
Control, for tests or by hand:
- GET  /messages: one line per stored MT: from-id, originator, recipient, reports, text (or dcs:udh:binary).
- GET  /queue: how many incoming SMS and reports wait for the partner (unconfirmed).
- POST /mo?from=..&to=..&text=..: queues an incoming SMS.
- POST /report?id=<from-id>[&status=delivered|failed]: queues the delivery report of a stored MT.
Usage: python3 o2m2m.py <port> <client id> <password> [<cert.pem> <key.pem>]
  With a certificate it speaks HTTPS and asks for the client's certificate (trusting the same one): the partner's
  calls (receiver, sender, confirm) without it get 403; the control calls need none.
"""
import base64
import hashlib
import hmac
import re
import ssl
import sys
import threading
import time
import urllib.parse
import uuid
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

M2M = "http://www2.eurotel.cz/public/m2m-framework-3.2/"
SMS = "http://www2.eurotel.cz/public/sms-3.0/"
AGG = "http://www2.eurotel.cz/public/m2m-aggregation-1.5/"
CLIENT, PASSWORD = sys.argv[2], sys.argv[3]
OPERATOR = "o2"
mts = {}        # from-id -> (originator, recipient, reports, content)
order = []
queue = []      # signed requests for the partner, oldest first
handed = None
lock = threading.Lock()


def sign(client, fromid):
    return base64.b64encode(hmac.new(PASSWORD.encode(), (client + ":" + fromid).encode(), hashlib.sha1).digest()).decode()


def text_of(elem, path):
    found = elem.find(path, {"sms": SMS})
    return "" if found is None or found.text is None else found.text


def number(elem):
    for child in list(elem) if elem is not None else []:
        return child.text or ""
    return ""


def check(req):
    """Checks one m2m:request: (None, (from-id, stored SMS)) or (status, error text)."""
    client, fromid = req.get("from-client", ""), req.get("from-id", "")
    auth = req.find("{%s}auth" % M2M)
    if client != CLIENT or auth is None or auth.get("type") != "hash" or auth.text != sign(client, fromid):
        return 403, "bad signature for %s" % fromid
    msg = req.find("{%s}action/{%s}message" % (SMS, SMS))
    if msg is None:
        return 400, "no sms:message in %s" % fromid
    recipient = number(msg.find("{%s}recipient" % SMS))
    if not re.fullmatch(r"\+?[0-9]{6,15}", recipient):
        return 400, "invalid recipient in %s" % fromid
    content = msg.find("{%s}sms-content" % SMS)
    text = text_of(content, "sms:text")
    if content.find("{%s}text" % SMS) is None:
        text = "%s:%s:%s" % (text_of(content, "sms:dcs"), text_of(content, "sms:udh"), text_of(content, "sms:binary"))
    return None, (fromid, (number(msg.find("{%s}originator" % SMS)), recipient, text_of(msg, "sms:reports"), text))


def receive(body):
    """Stores the SMS of a request, or of all requests of an aggregated one; any fault refuses all."""
    try:
        root = ET.fromstring(body)
    except ET.ParseError as e:
        return 400, "not well-formed: %s" % e
    requests = [root]
    agg = root.find("{%s}action" % AGG)
    if agg is not None:
        auth = root.find("{%s}auth" % M2M)
        if auth is None or auth.text != sign(root.get("from-client", ""), root.get("from-id", "")):
            return 403, "bad signature for %s" % root.get("from-id")
        requests = agg.findall("{%s}request" % M2M)
    checked = [check(req) for req in requests]
    for code, error in checked:
        if code:
            return code, error
    with lock:
        for _, (fromid, sms) in checked:
            mts[fromid] = sms
            order.append(fromid)
    return 200, ""


def signed(body, extra=""):
    fromid = uuid.uuid4().hex
    return ('<?xml version="1.0" encoding="utf-8"?>\r\n<m2m:request xmlns:m2m="%s" from-client="%s" from-id="%s"%s timestamp="%s">\r\n'
            '<m2m:auth type="hash">%s</m2m:auth>\r\n%s</m2m:request>\r\n'
            % (M2M, OPERATOR, fromid, extra, time.strftime("%Y-%m-%dT%H:%M:%S"), sign(OPERATOR, fromid), body))


def esc(s):
    return s.replace("&", "&amp;").replace("<", "&lt;").replace(">", "&gt;")


def mo(q):
    return signed('<sms:action xmlns:sms="%s"><sms:message>\r\n<sms:originator><sms:phone-number>%s</sms:phone-number></sms:originator>\r\n'
                  '<sms:recipient><sms:application-number>%s</sms:application-number></sms:recipient>\r\n'
                  '<sms:sms-content><sms:text>%s</sms:text></sms:sms-content>\r\n<sms:creation-time>%s</sms:creation-time>\r\n'
                  '</sms:message></sms:action>\r\n' % (SMS, esc(q.get("from", "")), esc(q.get("to", "")), esc(q.get("text", "")), time.strftime("%Y-%m-%dT%H:%M:%S")))


def report(q):
    mt = mts.get(q.get("id"))
    if mt is None:
        return None
    return signed('<sms:report xmlns:sms="%s"><sms:originator><sms:phone-number>%s</sms:phone-number></sms:originator>\r\n'
                  '<sms:recipient><sms:phone-number>%s</sms:phone-number></sms:recipient>\r\n'
                  '<m2m:result><m2m:status>%s</m2m:status></m2m:result></sms:report>\r\n'
                  % (SMS, esc(mt[1]), esc(mt[0]), q.get("status", "delivered")), ' to-ref="%s"' % esc(q["id"]))


class Handler(BaseHTTPRequestHandler):
    def log_message(self, *args):
        pass

    def answer(self, code, body=""):
        data = body.encode()
        self.send_response(code)
        self.send_header("Content-Type", "text/xml; charset=utf-8" if body.startswith("<?xml") else "text/plain")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def partner(self, path):
        """A partner's call over HTTPS must come with the client certificate."""
        return path.rsplit("/", 1)[-1] in ("receiver", "sender", "confirm") and hasattr(self.connection, "getpeercert") and not self.connection.getpeercert()

    def do_GET(self):
        global handed
        url = urllib.parse.urlparse(self.path)
        if self.partner(url.path):
            return self.answer(403, "client certificate required")
        with lock:
            if url.path == "/messages":
                return self.answer(200, "".join("%s %s %s %s %s\n" % ((i,) + mts[i]) for i in order))
            if url.path == "/queue":
                return self.answer(200, "%d\n" % len(queue))
            if url.path.endswith("/sender"):
                handed = queue[0] if queue else None
                return self.answer(200, handed or "")
            if url.path.endswith("/confirm"):
                if handed in queue:
                    queue.remove(handed)
                handed = None
                return self.answer(200)
        self.answer(404)

    def do_POST(self):
        url = urllib.parse.urlparse(self.path)
        q = dict(urllib.parse.parse_qsl(url.query))
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        if self.partner(url.path):
            return self.answer(403, "client certificate required")
        if url.path.endswith("/receiver"):
            return self.answer(*receive(body))
        item = mo(q) if url.path == "/mo" else report(q) if url.path == "/report" else None
        if item is None:
            return self.answer(404)
        with lock:
            queue.append(item)
        self.answer(200)


if __name__ == "__main__":
    server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
    if len(sys.argv) > 5:
        context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
        context.load_cert_chain(sys.argv[4], sys.argv[5])
        context.load_verify_locations(sys.argv[4])
        context.verify_mode = ssl.CERT_OPTIONAL
        server.socket = context.wrap_socket(server.socket, server_side=True)
    server.serve_forever()
