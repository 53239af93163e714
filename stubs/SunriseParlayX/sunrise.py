#!/usr/bin/env python3
"""Stand-in for the operator's Parlay X 3.1 SMS services that 036 (torneLioSunrise) uses, on 127.0.0.1.

- POST any path: SendSms, sendSms(addresses..., senderName, charging, message, receiptRequest,
  smppParameters...) under HTTP Basic authentication; answers one result per address whose
  messageInfo submitResult is OK (the message stored) or FAILED for an address that is not
  tel:<number>. A wrong account gets a SOAP fault (SVC0004, status 500).
Control, for tests or by hand:
- GET  /messages: one line per stored message: sender, address, correlator (or -), SMPP parameters
  as KEY=value joined by ',', text.
- POST /deliver?to=<url>&from=<number>&number=<service number>&text=..: notifySmsReception to the
  connection's URL; answers the listener's status line and body.
- POST /receipt?to=<url>&address=<number>&status=<DeliveryStatus>: notifySmsDeliveryReceipt for the
  address, with the correlator of the last message sent there.
Usage: python3 sunrise.py <port> <username> <password>
"""
import base64
import sys
import threading
import urllib.error
import urllib.parse
import urllib.request
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

ACCOUNT = "Basic " + base64.b64encode(("%s:%s" % (sys.argv[2], sys.argv[3])).encode()).decode()
SEND, NOTIFY = "http://www.csapi.org/schema/parlayx/sms/send/v3_1/local", "http://www.csapi.org/schema/parlayx/sms/notification/v3_1/local"
ENVELOPE = '<?xml version="1.0" encoding="UTF-8"?><soapenv:Envelope xmlns:soapenv="http://schemas.xmlsoap.org/soap/envelope/"><soapenv:Body>%s</soapenv:Body></soapenv:Envelope>'
messages, correlators = [], {}
lock = threading.Lock()


def text(element, name):
    found = element.find(name)
    return "" if found is None else found.text or ""


def send(request):
    correlator = text(request, "receiptRequest/correlator") or "-"
    params = ",".join("%s=%s" % (text(p, "key"), text(p, "string")) for p in request.findall("smppParameters"))
    results = ""
    for address in (a.text or "" for a in request.findall("addresses")):
        number = address[4:] if address.startswith("tel:") else ""
        if not number.lstrip("+").isdigit():
            results += "<result><messageInfo><submitResult>FAILED</submitResult><submitResultDesc>Invalid address %s</submitResultDesc></messageInfo></result>" % escape(address)
            continue
        with lock:
            messages.append(" ".join([text(request, "senderName"), number, correlator, params or "-", text(request, "message")]))
            correlators[number] = correlator
        results += "<result><messageInfo><submitResult>OK</submitResult><submitResultDesc>Accepted</submitResultDesc></messageInfo></result>"
    return '<ns:sendSmsResponse xmlns:ns="%s">%s</ns:sendSmsResponse>' % (SEND, results)


def notify(query, path):
    q = dict(urllib.parse.parse_qsl(query))
    if path == "/deliver":
        body = ('<ns:notifySmsReception xmlns:ns="%s"><correlator>%s</correlator><message><message>%s</message>'
                '<senderAddress>tel:%s</senderAddress><smsServiceActivationNumber>tel:%s</smsServiceActivationNumber></message></ns:notifySmsReception>'
                % (NOTIFY, "incoming", escape(q.get("text", "")), escape(q.get("from", "")), escape(q.get("number", ""))))
    else:
        body = ('<ns:notifySmsDeliveryReceipt xmlns:ns="%s"><correlator>%s</correlator><deliveryStatus><address>tel:%s</address>'
                '<deliveryStatus>%s</deliveryStatus></deliveryStatus></ns:notifySmsDeliveryReceipt>'
                % (NOTIFY, escape(correlators.get(q["address"], "")), escape(q["address"]), escape(q.get("status", "DeliveredToTerminal"))))
    request = urllib.request.Request(q["to"], (ENVELOPE % body).encode("utf-8"), {"Content-Type": "text/xml; charset=utf-8", "SOAPAction": '""'})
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
            self.reply(200, "".join(m + "\n" for m in messages), "text/plain; charset=utf-8")

    def do_POST(self):
        url = urllib.parse.urlparse(self.path)
        data = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        if url.path in ("/deliver", "/receipt"):
            return self.reply(200, "%d\n%s" % notify(url.query, url.path), "text/plain; charset=utf-8")
        if self.headers.get("Authorization") != ACCOUNT:
            return self.reply(500, ENVELOPE % '<soapenv:Fault><faultcode>soapenv:Client</faultcode><faultstring>SVC0004: Authentication failed</faultstring></soapenv:Fault>')
        request = ET.fromstring(data).find("{http://schemas.xmlsoap.org/soap/envelope/}Body/{%s}sendSms" % SEND)
        self.reply(200, ENVELOPE % send(request))

    def log_message(self, *args):
        pass


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
