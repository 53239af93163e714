#!/usr/bin/env python3
"""Stand-in for a ParlayX 1.0 operator (SOAP 1.1 over HTTP), the peer of 038_prireFen and 015_obdeTix.

On 127.0.0.1:<port> it serves, by SOAPAction, under HTTP Basic authentication as <user> <password>
(a request without it gets 401):
  SendSms#sendSms                       rpc/encoded sendSms; the text goes to the receivers
  SendMessage#sendMessage               rpc/encoded sendMessage with attachments (multipart/related)
  SendMessage#getMessageDeliveryStatus  rpc/encoded; each receiver's status, MessageWaiting until set
An accepted message gets a fresh id and is answered <result>id</result>; unknown ids and malformed
requests get a SOAP fault.
Control, for tests or by hand:
- GET  /messages: one line per event: "submit <id> <user> <receivers> <sender> <parts>" (a text part
  as text, any other as content-type:hex) and "status-query <id>".
- POST /status?id=..&status=..: the status later queries get (Delivered, DeliveryImpossible, ...).
- POST /mo?to=<url>&from=<number>&number=<service number>&text=..: a message to the connection's URL;
- POST /report?to=<url>&id=..&status=..: a delivery receipt, the notification "ID:<id> STAT:<status>"
  from the receiver; both answer the listener's status line and body. The notification is ParlayX 1.0
  SMS (document/literal notifySmsReception) or multimedia (rpc/encoded notifyMessageReception), as given.
Usage: python3 parlayx1.py <port> <user> <password> <sms|mm>
"""
import base64
import email
import email.policy
import http.server
import itertools
import sys
import threading
import urllib.error
import urllib.parse
import urllib.request
import xml.etree.ElementTree as ET
from xml.sax.saxutils import escape

ids = itertools.count(7001)
messages = {}  # id -> {"receivers": [...], "sender": str, "status": str}
events = []
lock = threading.Lock()
ENV = ('<?xml version="1.0" encoding="utf-8"?><soapenv:Envelope xmlns:soapenv="http://schemas.xmlsoap.org/soap/envelope/" '
       'xmlns:soapenc="http://schemas.xmlsoap.org/soap/encoding/" xmlns:xsd="http://www.w3.org/2001/XMLSchema" '
       'xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><soapenv:Body>%s</soapenv:Body></soapenv:Envelope>')


def local(tag):
    return tag.rsplit("}", 1)[-1]


def texts(root, name):
    return [e.text or "" for e in root.iter() if local(e.tag) == name]


class Fault(Exception):
    pass


def send(body, parts, user):
    receivers = texts(body, "value")
    senders = texts(body, "senderName") + texts(body, "senderAddress")
    if not receivers or not parts:
        raise Fault("SVC0002: no receiver or no content")
    msg_id, sender = str(next(ids)), senders[0] if senders else ""
    shown = " ".join(p.decode("utf-8", "replace") if t.startswith("text/") else "%s:%s" % (t, p.hex()) for t, p in parts)
    with lock:
        messages[msg_id] = {"receivers": receivers, "sender": sender, "status": "MessageWaiting"}
        events.append("submit %s %s %s %s %s" % (msg_id, user, ",".join(receivers), sender, shown))
    return msg_id


class Handler(http.server.BaseHTTPRequestHandler):
    credentials = ""
    flavour = "sms"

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
        if url.path in ("/mo", "/status", "/report"):
            self.reply(control(url.path, dict(urllib.parse.parse_qsl(url.query)), self.flavour))
            return
        auth = self.headers.get("Authorization", "")
        user = base64.b64decode(auth[6:]).decode("utf-8", "replace") if auth.startswith("Basic ") else ""
        if user != self.credentials:
            self.send_response(401)
            self.send_header("WWW-Authenticate", 'Basic realm="parlayx"')
            self.send_header("Content-Length", "0")
            self.end_headers()
            return
        action = self.headers.get("SOAPAction", "").strip('"')
        try:
            parts = []
            ctype = self.headers.get("Content-Type", "")
            if ctype.lower().startswith("multipart/related"):
                mime = email.message_from_bytes(b"Content-Type: " + ctype.encode() + b"\r\n\r\n" + data, policy=email.policy.HTTP)
                sections = [(p.get_content_type(), p.get_payload(decode=True).rstrip(b"\r\n") if p.get_content_type() == "text/xml"
                             else p.get_payload(decode=True)) for p in mime.iter_parts()]
                data, parts = sections[0][1], sections[1:]
            body = ET.fromstring(data)
            user = user.split(":")[0]
            if action == "SendSms#sendSms":
                text = texts(body, "message")
                msg_id = send(body, [("text/plain", (text[0] if text else "").encode("utf-8"))], user)
                self.answer(200, '<ns1:sendSmsResponse soapenv:encodingStyle="http://schemas.xmlsoap.org/soap/encoding/" '
                            'xmlns:ns1="http://www.csapi.org/wsdl/parlayx/sms/v1_0/service"><result xsi:type="xsd:string">%s</result>'
                            '</ns1:sendSmsResponse>' % msg_id)
            elif action == "SendMessage#sendMessage":
                msg_id = send(body, parts, user)
                self.answer(200, '<ns1:sendMessageResponse soapenv:encodingStyle="http://schemas.xmlsoap.org/soap/encoding/" '
                            'xmlns:ns1="http://www.csapi.org/wsdl/parlayx/mm/v1_0/service"><result xsi:type="xsd:string">%s</result>'
                            '</ns1:sendMessageResponse>' % msg_id)
            elif action == "SendMessage#getMessageDeliveryStatus":
                msg_id = (texts(body, "requestIdentifier") or [""])[0]
                with lock:
                    events.append("status-query %s" % msg_id)
                    if msg_id not in messages:
                        raise Fault("SVC0004: unknown request identifier %s" % msg_id)
                    m = messages[msg_id]
                items = "".join('<item xsi:type="ns2:DeliveryStatusType"><destinationAddress xsi:type="ns3:EndUserIdentifier">'
                                '<value xsi:type="xsd:anyURI">%s</value></destinationAddress><deliveryStatus xsi:type="ns2:DeliveryStatus">'
                                '%s</deliveryStatus></item>' % (escape(r), m["status"]) for r in m["receivers"])
                self.answer(200, '<ns1:getMessageDeliveryStatusResponse soapenv:encodingStyle="http://schemas.xmlsoap.org/soap/encoding/" '
                            'xmlns:ns1="http://www.csapi.org/wsdl/parlayx/mm/v1_0/service" xmlns:ns2="http://www.csapi.org/schema/parlayx/mm/v1_0" '
                            'xmlns:ns3="http://www.csapi.org/schema/parlayx/common/v1_0"><result xsi:type="soapenc:Array" '
                            'soapenc:arrayType="ns2:DeliveryStatusType[%d]">%s</result></ns1:getMessageDeliveryStatusResponse>'
                            % (len(m["receivers"]), items))
            else:
                raise Fault("SVC0001: unknown operation '%s'" % action)
        except (Fault, ET.ParseError, IndexError, TypeError) as e:
            self.answer(500, '<soapenv:Fault><faultcode>soapenv:Server</faultcode><faultstring>%s</faultstring><detail>'
                        '<ns1:ServiceException xmlns:ns1="http://www.csapi.org/schema/parlayx/common/v1_0">%s</ns1:ServiceException>'
                        '</detail></soapenv:Fault>' % (escape(str(e)), escape(str(e))))


def notification(flavour, regid, service, sender, text):
    if flavour == "sms":
        return ("http://www.csapi.org/wsdl/parlayx/sms/notification/notifySmsReceptionRequest",
                '<ns1:notifySmsReception xmlns:ns1="http://www.csapi.org/wsdl/parlayx/sms"><registrationIdentifier>%s'
                '</registrationIdentifier><smsServiceActivationNumber>%s</smsServiceActivationNumber><senderAddress><value>%s'
                '</value></senderAddress><message>%s</message></ns1:notifySmsReception>'
                % tuple(escape(v) for v in (regid, service, sender, text)))
    return ("MmNotification#notifyMessageReception",
            '<ns1:notifyMessageReception soapenv:encodingStyle="http://schemas.xmlsoap.org/soap/encoding/" '
            'xmlns:ns1="http://www.csapi.org/wsdl/parlayx/mm"><registrationIdentifier xsi:type="xsd:string">%s'
            '</registrationIdentifier><messageRef xsi:type="ns2:MessageRef" xmlns:ns2="http://www.csapi.org/schema/parlayx/mm/v1_0">'
            '<messageRefIdentifier xsi:type="xsd:string">%s</messageRefIdentifier><messageServiceActivationNumber xsi:type="xsd:string">'
            '%s</messageServiceActivationNumber><senderAddress xsi:type="ns3:EndUserIdentifier" '
            'xmlns:ns3="http://www.csapi.org/schema/parlayx/common/v1_0"><value xsi:type="xsd:anyURI">%s</value></senderAddress>'
            '<subject xsi:type="xsd:string"></subject><priority xsi:type="ns2:MessagePriority">Normal</priority>'
            '<message xsi:type="xsd:string">%s</message></messageRef></ns1:notifyMessageReception>'
            % tuple(escape(v) for v in (regid, str(next(ids)), service, sender, text)))


def control(path, q, flavour):
    if path == "/mo":
        note = notification(flavour, q["number"].replace("tel:", ""), q["number"], q["from"], q["text"])
    else:
        with lock:
            m = messages.get(q["id"])
            if m and path == "/status":
                m["status"] = q["status"]
        if not m or path == "/status":
            return "ok\n" if m else "unknown\n"
        note = notification(flavour, m["sender"].replace("tel:", ""), m["sender"], m["receivers"][0],
                            "ID:%s STAT:%s" % (q["id"], q["status"]))
    request = urllib.request.Request(q["to"], (ENV % note[1]).encode("utf-8"),
                                     {"Content-Type": "text/xml; charset=utf-8", "SOAPAction": '"%s"' % note[0]})
    try:
        with urllib.request.urlopen(request, timeout=10) as r:
            return "%d\n%s" % (r.status, r.read().decode("utf-8", "replace"))
    except urllib.error.HTTPError as e:
        return "%d\n%s" % (e.code, e.read().decode("utf-8", "replace"))


class Server(http.server.ThreadingHTTPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    Handler.credentials, Handler.flavour = sys.argv[2] + ":" + sys.argv[3], sys.argv[4]
    Server(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
