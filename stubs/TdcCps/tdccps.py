#!/usr/bin/env python3
"""Stand-in for TDC's CPS, ParlayX 2.x SMS web services (SOAP 1.1, document/literal), the peer of 037_elroDex.

On 127.0.0.1:<port>, each service at its path followed by the user id, under HTTP Basic
authentication as <user> <password> (a request without it gets 401):
  /SendSmsService/<id>                 sendSms, sendSmsBinary: a fresh id per message; a receiptRequest
                                       is kept for /report
  /SmsNotificationManagerService/<id>  startSmsNotification, stopSmsNotification (an unknown
                                       correlator gets a fault)
  /ReceiveSmsService/<id>              getReceivedSms: the messages queued for the registration id, then none
UDH and UD arrive as text whose characters are the octets (control characters as character
references, as XML 1.1 writes them).
Control, for tests or by hand:
- GET  /messages: one line per event: "submit <id> <user> <user id> <addresses> <sender> <text or
  udh:ud in hex>", "start <correlator> <endpoint> <number>", "stop <correlator>", "poll <registration id> <count>".
- POST /mo?from=<address>&text=..: notifySmsReception to every subscription;
- POST /report?id=..&status=<DeliveryStatus>: notifySmsDeliveryReceipt for a message sent with a
  receiptRequest; both answer each listener's status line and body.
- POST /queue?regid=..&from=<address>&number=<address>&text=..: a message kept for getReceivedSms.
Usage: python3 tdccps.py <port> <user> <password>
"""
import base64
import datetime
import http.server
import itertools
import re
import sys
import threading
import urllib.error
import urllib.parse
import urllib.request
import xml.etree.ElementTree as ET
from xml.sax.saxutils import escape

ids = itertools.count(90001)
lock = threading.Lock()
receipts = {}       # id -> (endpoint, correlator, address)
subscriptions = {}  # correlator -> (endpoint, number)
queued = {}         # registration id -> [(sender, number, text)]
events = []
ENV = ('<?xml version="1.0" encoding="utf-8"?><soapenv:Envelope xmlns:soapenv="http://schemas.xmlsoap.org/soap/envelope/">'
       '<soapenv:Body>%s</soapenv:Body></soapenv:Envelope>')
LOCAL = "http://www.csapi.org/schema/parlayx/sms/%s/local"


def local(tag):
    return tag.rsplit("}", 1)[-1]


def child(element, name):
    for e in element:
        if local(e.tag) == name:
            return e
    return None


def text(element, name):
    e = child(element, name) if element is not None else None
    return e.text or "" if e is not None else ""


def log(event):
    with lock:
        events.append(event)


class Fault(Exception):
    pass


def xml11(data):
    """Character references to control characters, allowed in XML 1.1, become private-use
    placeholders so an XML 1.0 parser takes them; octets() turns them back."""
    def placeholder(m):
        ref = m.group(1)
        code = int(ref[1:], 16) if ref[:1] == b"x" else int(ref)
        return b"&#%d;" % (0xE000 + code) if code < 32 else m.group(0)
    return re.sub(rb"&#(x[0-9a-fA-F]+|[0-9]+);", placeholder, data)


def octets(value):
    return "".join(chr(ord(c) - 0xE000) if 0xE000 <= ord(c) < 0xE020 else c for c in value).encode("latin-1", "replace").hex()


def operate(service, userid, user, op):
    name = local(op.tag)
    if service == "SendSmsService" and name in ("sendSms", "sendSmsBinary"):
        addresses = [e.text or "" for e in op if local(e.tag) == "addresses"]
        if not addresses:
            raise Fault("SVC0002: Invalid input value for message part addresses")
        msg_id = str(next(ids))
        content = text(op, "message") if name == "sendSms" else "%s:%s" % (octets(text(op, "udh")), octets(text(op, "ud")))
        ref = child(op, "receiptRequest")
        if ref is not None:
            with lock:
                receipts[msg_id] = (text(ref, "endpoint"), text(ref, "correlator"), addresses[0])
        log("submit %s %s %s %s %s %s" % (msg_id, user, userid, ",".join(addresses), text(op, "senderName"), content))
        return "send", "%sResponse" % name, "<ns:result>%s</ns:result>" % msg_id
    if service == "SmsNotificationManagerService" and name == "startSmsNotification":
        ref = child(op, "reference")
        correlator = text(ref, "correlator")
        with lock:
            if correlator in subscriptions:
                raise Fault("SVC0005: Duplicate correlator %s" % correlator)
            subscriptions[correlator] = (text(ref, "endpoint"), text(op, "smsServiceActivationNumber"))
        log("start %s %s %s" % (correlator, text(ref, "endpoint"), text(op, "smsServiceActivationNumber")))
        return "notification_manager", "startSmsNotificationResponse", ""
    if service == "SmsNotificationManagerService" and name == "stopSmsNotification":
        correlator = text(op, "correlator")
        with lock:
            known = subscriptions.pop(correlator, None)
        log("stop %s" % correlator)
        if known is None:
            raise Fault("SVC0002: Invalid input value for message part correlator")
        return "notification_manager", "stopSmsNotificationResponse", ""
    if service == "ReceiveSmsService" and name == "getReceivedSms":
        regid = text(op, "registrationIdentifier")
        with lock:
            batch = queued.pop(regid, [])
        log("poll %s %d" % (regid, len(batch)))
        return "receive", "getReceivedSmsResponse", "".join(
            "<ns:result><message>%s</message><senderAddress>%s</senderAddress><smsServiceActivationNumber>%s</smsServiceActivationNumber>"
            "</ns:result>" % (escape(t), escape(s), escape(n)) for s, n, t in batch)
    raise Fault("SVC0001: %s is not an operation of %s" % (name, service))


class Handler(http.server.BaseHTTPRequestHandler):
    credentials = ""

    def log_message(self, *args):
        pass

    def answer(self, code, xml):
        data = (ENV % xml).encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def reply(self, text):
        data = text.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        with lock:
            self.reply("".join(e + "\n" for e in events))

    def do_POST(self):
        data = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        url = urllib.parse.urlparse(self.path)
        if url.path in ("/mo", "/queue", "/report"):
            self.reply(control(url.path, dict(urllib.parse.parse_qsl(url.query))))
            return
        auth = self.headers.get("Authorization", "")
        user = base64.b64decode(auth[6:]).decode("utf-8", "replace") if auth.startswith("Basic ") else ""
        if user != self.credentials:
            self.send_response(401)
            self.send_header("WWW-Authenticate", 'Basic realm="cps"')
            self.send_header("Content-Length", "0")
            self.end_headers()
            return
        path = self.path.strip("/").split("/")
        try:
            body = child(ET.fromstring(xml11(data)), "Body")
            if body is None or len(body) == 0 or len(path) != 2:
                raise Fault("SVC0001: no operation")
            kind, response, result = operate(path[0], path[1], user.split(":")[0], body[0])
            self.answer(200, '<ns:%s xmlns:ns="%s">%s</ns:%s>' % (response, LOCAL % (kind + ("/v2_3" if kind != "notification_manager" else "/v2_4")),
                                                                    result, response))
        except (Fault, ET.ParseError) as e:
            self.answer(500, '<soapenv:Fault><faultcode>soapenv:Server</faultcode><faultstring>%s</faultstring><detail>'
                        '<ns:ServiceException xmlns:ns="http://www.csapi.org/schema/parlayx/common/v2_1"><messageId>%s</messageId>'
                        '<text>%s</text></ns:ServiceException></detail></soapenv:Fault>'
                        % (escape(str(e)), str(e)[:7], escape(str(e))))


def post(endpoint, body):
    request = urllib.request.Request(endpoint, (ENV % body).encode("utf-8"), {"Content-Type": "text/xml; charset=utf-8", "SOAPAction": '""'})
    try:
        with urllib.request.urlopen(request, timeout=10) as r:
            return "%d\n%s\n" % (r.status, r.read().decode("utf-8", "replace"))
    except urllib.error.HTTPError as e:
        return "%d\n%s\n" % (e.code, e.read().decode("utf-8", "replace"))


def control(path, q):
    notify = LOCAL % "notification/v2_2"
    if path == "/queue":
        with lock:
            queued.setdefault(q["regid"], []).append((q["from"], q["number"], q["text"]))
        return "ok\n"
    if path == "/mo":
        with lock:
            targets = list(subscriptions.items())
        now = datetime.datetime.now().strftime("%Y-%m-%dT%H:%M:%S")
        return "".join(post(endpoint, '<loc:notifySmsReception xmlns:loc="%s"><loc:correlator>%s</loc:correlator><loc:message><message>%s'
                            '</message><senderAddress>%s</senderAddress><smsServiceActivationNumber>%s</smsServiceActivationNumber>'
                            '<dateTime>%s</dateTime></loc:message></loc:notifySmsReception>'
                            % (notify, escape(correlator), escape(q["text"]), escape(q["from"]), escape(number), now))
                       for correlator, (endpoint, number) in targets)
    with lock:
        receipt = receipts.get(q["id"])
    if receipt is None:
        return "unknown\n"
    return post(receipt[0], '<loc:notifySmsDeliveryReceipt xmlns:loc="%s"><loc:correlator>%s</loc:correlator><loc:deliveryStatus><address>%s'
                '</address><deliveryStatus>%s</deliveryStatus></loc:deliveryStatus></loc:notifySmsDeliveryReceipt>'
                % (notify, escape(receipt[1]), escape(receipt[2]), escape(q["status"])))


class Server(http.server.ThreadingHTTPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    Handler.credentials = sys.argv[2] + ":" + sys.argv[3]
    Server(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
