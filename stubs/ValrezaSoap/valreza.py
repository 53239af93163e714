#!/usr/bin/env python3
"""Stand-in for the SMS web service that 033 (torneLioValrezaWS) calls, on 127.0.0.1.

SOAP 1.1 RPC/encoded, namespace urn:SSMSService_U-ISSMSService, POST to any path:
- Login(UserName, UserPassword, SessionKey, FullName, UserID): true with a fresh SessionKey, the
  account's FullName and UserID when the account is known, else false;
- SendSMSToPhones(PhoneList, MsgText, NickName, Param2, Param3, EngAr, SessionKey): stores the
  message and answers true under a valid session; false for an unknown session or an empty list;
- Logoff(SessionKey): ends the session.
Control, for tests or by hand:
- GET /messages: one line per stored message: phones, nick name, EngAr, text.
Usage: python3 valreza.py <port> <username> <password>
"""
import sys
import threading
import uuid
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

USER, PASSWORD = sys.argv[2], sys.argv[3]
NS = "urn:SSMSService_U-ISSMSService"
sessions, messages = set(), []
lock = threading.Lock()


def call(op, p):
    if op == "Login":
        if (p.get("UserName"), p.get("UserPassword")) != (USER, PASSWORD):
            return [("return", "boolean", "false"), ("SessionKey", "string", ""), ("FullName", "string", ""), ("UserID", "int", "0")]
        key = uuid.uuid4().hex
        with lock:
            sessions.add(key)
        return [("return", "boolean", "true"), ("SessionKey", "string", key), ("FullName", "string", USER.title()), ("UserID", "int", "7")]
    if op == "SendSMSToPhones":
        ok = p.get("SessionKey") in sessions and p.get("PhoneList", "") != ""
        if ok:
            with lock:
                messages.append("%s %s %s %s" % (p["PhoneList"], p.get("NickName", ""), p.get("EngAr", ""), p.get("MsgText", "")))
        return [("return", "boolean", "true" if ok else "false")]
    if op == "Logoff":
        with lock:
            ok = p.get("SessionKey") in sessions
            sessions.discard(p.get("SessionKey"))
        return [("return", "boolean", "true" if ok else "false")]
    raise ValueError("unknown operation " + op)


class Handler(BaseHTTPRequestHandler):
    def reply(self, status, body, ctype="text/xml; charset=utf-8"):
        data = body.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        with lock:
            self.reply(200, "".join(m + "\n" for m in messages), "text/plain; charset=utf-8")

    def do_POST(self):
        body = ET.fromstring(self.rfile.read(int(self.headers.get("Content-Length", 0))))
        op = next(e for e in body.iter() if e.tag.endswith("}Body"))[0]
        name = op.tag.split("}")[-1]
        params = {c.tag.split("}")[-1]: c.text or "" for c in op}
        try:
            out = "".join('<%s xsi:type="xsd:%s">%s</%s>' % (n, t, v, n) for n, t, v in call(name, params))
            self.reply(200, '<?xml version="1.0"?><SOAP-ENV:Envelope xmlns:SOAP-ENV="http://schemas.xmlsoap.org/soap/envelope/" '
                       'xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" '
                       'SOAP-ENV:encodingStyle="http://schemas.xmlsoap.org/soap/encoding/"><SOAP-ENV:Body>'
                       '<NS1:%sResponse xmlns:NS1="%s">%s</NS1:%sResponse></SOAP-ENV:Body></SOAP-ENV:Envelope>' % (name, NS, out, name))
        except ValueError as e:
            self.reply(500, '<?xml version="1.0"?><SOAP-ENV:Envelope xmlns:SOAP-ENV="http://schemas.xmlsoap.org/soap/envelope/"><SOAP-ENV:Body>'
                       '<SOAP-ENV:Fault><faultcode>SOAP-ENV:Client</faultcode><faultstring>%s</faultstring></SOAP-ENV:Fault></SOAP-ENV:Body></SOAP-ENV:Envelope>' % e)

    def log_message(self, *args):
        pass


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
