#!/usr/bin/env python3
"""Stand-in for the EMX web service (.asmx) that 034 (evreNo) calls, on 127.0.0.1.

SOAP 1.1 document/literal, POST to any path, schemas http://www.infracast.com/schemas/emx/v10_2
(requests and responses) and .../managedtext/v10_2 (their fields):
- pingRequest(pingText): pingResponse with the same pingText;
- sendSmsRequest(customerId, serviceId, username, password, txSmsMessageDetails...): each part is
  stored under a fresh mtMessageId and answered with status value 0; a wrong account gets value -1
  (AUTH), a destination that is not a number value -2 (DEST), and nothing is stored.
Control, for tests or by hand:
- GET  /messages: one line per stored part: mtMessageId, originator, destination, custMessageRef, text.
- POST /notify?to=<listen url>&id=<mtMessageId>&status=<deliveryStatus>: sends the connection a
  receiveSMSNotification (EmxTextMessageStatus) for the part; answers the listener's status and body.
Usage: python3 emx.py <port> <username> <password>
"""
import itertools
import sys
import threading
import urllib.error
import urllib.parse
import urllib.request
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

USER, PASSWORD = sys.argv[2], sys.argv[3]
EMX, MT = "http://www.infracast.com/schemas/emx/v10_2", "http://www.infracast.com/schemas/managedtext/v10_2"
ids = itertools.count(42)
messages = {}
lock = threading.Lock()


def field(element, name):
    found = element.find(".//{%s}%s" % (MT, name))
    return found.text or "" if found is not None else ""


def status(value, code, text):
    return "<m:status><value>%d</value><code>%s</code><text>%s</text></m:status>" % (value, code, escape(text))


def send(request):
    results = ""
    account = (field(request, "username"), field(request, "password")) == (USER, PASSWORD)
    for part in request.findall("{%s}txSmsMessageDetails" % EMX):
        destination = field(part, "numericDestination")
        ref = "<m:custMessageId>%s</m:custMessageId><m:custMessageRef>%s</m:custMessageRef>" % (field(part, "custMessageId"), escape(field(part, "custMessageRef")))
        if not account:
            results += "<e:txSmsMessageResult>%s%s</e:txSmsMessageResult>" % (status(-1, "AUTH", "Invalid username or password"), ref)
        elif not destination.lstrip("+").isdigit():
            results += "<e:txSmsMessageResult>%s%s</e:txSmsMessageResult>" % (status(-2, "DEST", "Invalid destination " + destination), ref)
        else:
            mt = next(ids)
            with lock:
                messages[mt] = (field(part, "internationalPhoneNumber"), destination, field(part, "custMessageRef"), field(part, "messageText"))
            results += "<e:txSmsMessageResult><m:mtMessageId>%d</m:mtMessageId>%s%s</e:txSmsMessageResult>" % (mt, status(0, "OK", "Accepted"), ref)
    return "<e:sendSmsResponse xmlns:e=\"%s\" xmlns:m=\"%s\">%s%s</e:sendSmsResponse>" % (EMX, MT, status(0, "OK", "Processed"), results)


def notify(query):
    mt = int(query["id"])
    originator, destination, ref, _ = messages[mt]
    body = ('<soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/"><soap:Body>'
            '<receiveSMSNotification xmlns="http://api.managedtext.com/EmxServices"><m:txtMessageStatus xmlns:m="%s">'
            '<m:mtMessageId>%d</m:mtMessageId><m:custMessageRef>%s</m:custMessageRef>'
            '<m:smsMmsOriginator><m:internationalPhoneNumber>%s</m:internationalPhoneNumber></m:smsMmsOriginator>'
            '<m:numericDestination>%s</m:numericDestination><m:sendStatus>2</m:sendStatus><m:deliveryStatus>%s</m:deliveryStatus>'
            '</m:txtMessageStatus></receiveSMSNotification></soap:Body></soap:Envelope>'
            % (MT, mt, escape(ref), escape(originator), escape(destination), escape(query.get("status", "Delivered"))))
    request = urllib.request.Request(query["to"], body.encode("utf-8"), {
        "Content-Type": "text/xml; charset=utf-8", "SOAPAction": '"http://api.managedtext.com/EmxServices/SendSMSNotification"'})
    try:
        with urllib.request.urlopen(request, timeout=10) as r:
            return r.status, r.read().decode("utf-8")
    except urllib.error.HTTPError as e:
        return e.code, e.read().decode("utf-8")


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
            self.reply(200, "".join("%d %s %s %s %s\n" % ((k,) + v) for k, v in messages.items()), "text/plain; charset=utf-8")

    def do_POST(self):
        url = urllib.parse.urlparse(self.path)
        data = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        if url.path == "/notify":
            code, text = notify(dict(urllib.parse.parse_qsl(url.query)))
            return self.reply(200, "%d\n%s" % (code, text), "text/plain; charset=utf-8")
        request = next(e for e in ET.fromstring(data).iter() if e.tag.endswith("}Body"))[0]
        if request.tag == "{%s}pingRequest" % EMX:
            out = '<e:pingResponse xmlns:e="%s" xmlns:m="%s">%s<m:pingText>%s</m:pingText></e:pingResponse>' % (EMX, MT, status(0, "OK", "Pong"), escape(field(request, "pingText")))
        else:
            out = send(request)
        self.reply(200, '<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/"><soap:Body>%s</soap:Body></soap:Envelope>' % out)

    def log_message(self, *args):
        pass


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
