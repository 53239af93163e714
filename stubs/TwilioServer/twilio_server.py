#!/usr/bin/env python3
"""Stand-in for the Twilio REST API (version 2010-04-01) of one account, on 127.0.0.1.

It serves what the Twilio client (stubs/Twilio, handing on to NuGet's Twilio package) calls:
- GET  /2010-04-01/Accounts/<sid>.json: the account, status "active" (Basic auth sid:token);
- POST /2010-04-01/Accounts/<sid>/Messages.json (form From, To, Body): stores the SMS under a fresh
  SM... sid and answers it "queued" (201); a missing or invalid number or body gets Twilio's error JSON.
A wrong sid or token gets 401 with error 20003.
Control, for tests or by hand:
- GET  /messages: one line per stored SMS: sid, from, to, body.
- POST /incoming?to=<webhook url>&From=..&To=..&Body=..: an incoming SMS, handed to the webhook as
  Twilio does for a number whose SMS method is GET (SmsSid, AccountSid, From, To, Body in the query).
  Answers the webhook's status line and body.
Usage: python3 twilio_server.py <port> <account sid> <auth token>
"""
import base64
import json
import re
import sys
import threading
import urllib.error
import urllib.parse
import urllib.request
import uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

SID, TOKEN = sys.argv[2], sys.argv[3]
messages = []
lock = threading.Lock()


def error(code, status, message):
    return status, {"code": code, "message": message, "more_info": "https://www.twilio.com/docs/errors/%d" % code, "status": status}


def send(form):
    to, frm, body = form.get("To", ""), form.get("From", ""), form.get("Body", "")
    if not frm:
        return error(21603, 400, "A 'From' phone number is required.")
    if not re.fullmatch(r"\+?[0-9]{6,15}", to):
        return error(21211, 400, "Invalid 'To' Phone Number: %s" % to)
    if not body:
        return error(21602, 400, "Message body is required.")
    sid = "SM" + uuid.uuid4().hex
    with lock:
        messages.append((sid, frm, to, body))
    return 201, {"sid": sid, "account_sid": SID, "from": frm, "to": to, "body": body, "status": "queued",
                 "direction": "outbound-api", "num_segments": "1", "api_version": "2010-04-01",
                 "uri": "/2010-04-01/Accounts/%s/Messages/%s.json" % (SID, sid)}


def incoming(query):
    params = {"SmsSid": "SM" + uuid.uuid4().hex, "AccountSid": SID,
              "From": query.get("From", ""), "To": query.get("To", ""), "Body": query.get("Body", "")}
    try:
        with urllib.request.urlopen(query["to"] + "?" + urllib.parse.urlencode(params), timeout=10) as r:
            return r.status, r.read()
    except urllib.error.HTTPError as e:
        return e.code, e.read()


class Handler(BaseHTTPRequestHandler):
    def log_message(self, *args):
        pass

    def answer(self, code, body, ctype="application/json"):
        if not isinstance(body, bytes):
            body = json.dumps(body).encode() if ctype == "application/json" else body.encode()
        self.send_response(code)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def authorized(self):
        auth = self.headers.get("Authorization", "")
        return auth.startswith("Basic ") and base64.b64decode(auth[6:]).decode() == SID + ":" + TOKEN

    def do_GET(self):
        path = urllib.parse.urlparse(self.path).path
        if path == "/messages":
            with lock:
                return self.answer(200, "".join("%s %s %s %s\n" % m for m in messages), "text/plain")
        if not self.authorized():
            return self.answer(*error(20003, 401, "Authenticate"))
        if path == "/2010-04-01/Accounts/%s.json" % SID:
            return self.answer(200, {"sid": SID, "friendly_name": "stand-in", "status": "active", "type": "Full"})
        self.answer(*error(20404, 404, "The requested resource %s was not found" % path))

    def do_POST(self):
        url = urllib.parse.urlparse(self.path)
        length = int(self.headers.get("Content-Length", 0))
        form = dict(urllib.parse.parse_qsl(self.rfile.read(length).decode()))
        if url.path == "/incoming":
            code, body = incoming(dict(urllib.parse.parse_qsl(url.query)))
            return self.answer(200, ("%d\n" % code).encode() + body, "text/plain")
        if not self.authorized():
            return self.answer(*error(20003, 401, "Authenticate"))
        if url.path == "/2010-04-01/Accounts/%s/Messages.json" % SID:
            return self.answer(*send(form))
        self.answer(*error(20404, 404, "The requested resource %s was not found" % url.path))


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
