#!/usr/bin/env python3
"""Stand-in for an operator's MMSC (MMS relay/server), reached over HTTP on 127.0.0.1.

It serves the two sides the back end talks to:
- MM1, a phone's side, as a WAP gateway (kannel's wapbox) forwards it from WSP to HTTP:
  POST of an M-Send.req stores the message under a fresh Message-ID and answers an M-Send.conf;
  GET /mms/<id> answers the stored message as an M-Retrieve.conf;
  POST of an M-NotifyResp.ind marks the message retrieved.
- EAIF, a VASP connection's side (a POST carrying X-NOKIA-MMSC-Message-Type: MultiMediaMessage):
  the message is stored under the sender's X-NOKIA-MMSC-Message-Id and answered with 204;
  a POST to a path under /fail is answered 500, as by an MMSC in trouble.
Control, for tests or by hand:
- GET /messages: one line per stored message: id, state, kind, recipients.
- POST /deliver?id=<id>&to=<url>: hands a stored message to a VASP listener over EAIF.
- POST /report?id=<id>&to=<url>[&status=retrieved|expired|rejected|deferred|unrecognised|unreachable]:
  sends the M-Delivery.ind of a stored message to a VASP listener over EAIF.
Usage: python3 mmsc.py <port>
"""
import sys
import threading
import time
import urllib.request
import uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

MMS_TYPE = "application/vnd.wap.mms-message"
STATUS = {"expired": 0x80, "retrieved": 0x81, "rejected": 0x82, "deferred": 0x83, "unrecognised": 0x84, "unreachable": 0x87}
messages = {}   # id -> {"pdu": bytes, "state": str, "kind": str, "to": [str], "from": str}
order = []
notify_tids = {}  # transaction id of a served M-Retrieve.conf -> message id
lock = threading.Lock()


def uintvar(data, i):
    n = 0
    while True:
        b = data[i]
        i += 1
        n = (n << 7) | (b & 0x7F)
        if b < 0x80:
            return n, i


def headers(pdu):
    """Header fields of an MMS PDU up to Content-Type: a list of (code, value, start, end)."""
    out, i = [], 0
    while i < len(pdu):
        start, code = i, pdu[i] & 0x7F
        i += 1
        if code == 0x04:
            out.append((code, b"", start, i))
            break
        b = pdu[i]
        if b >= 0x80:
            value, i = pdu[i:i + 1], i + 1
        elif b < 31:
            value, i = pdu[i + 1:i + 1 + b], i + 1 + b
        elif b == 31:
            n, j = uintvar(pdu, i + 1)
            value, i = pdu[j:j + n], j + n
        else:
            j = pdu.index(0, i)
            value, i = pdu[i:j], j + 1
        out.append((code, value, start, i))
    return out


def text(value):
    return value.decode("latin-1")


def store(pdu, kind, msgid=None):
    fields = headers(pdu)
    msgid = msgid or uuid.uuid4().hex[:16]
    frm = [text(v[1:].rstrip(b"\x00")) for c, v, s, e in fields if c == 0x09 and v[:1] == b"\x80"]
    with lock:
        messages[msgid] = {"pdu": pdu, "state": "stored", "kind": kind,
                           "to": [text(v) for c, v, s, e in fields if c == 0x17],
                           "from": frm[0] if frm else ""}
        order.append(msgid)
    return msgid, fields


def retrieve_conf(msgid):
    """The stored M-Send.req as M-Retrieve.conf: new transaction id, Message-ID, same content."""
    pdu = messages[msgid]["pdu"]
    fields = headers(pdu)
    rest = min(s for c, v, s, e in fields if c not in (0x0C, 0x18, 0x0D))
    tid = uuid.uuid4().hex[:12]
    with lock:
        notify_tids[tid] = msgid
    return b"\x8c\x84\x98" + tid.encode() + b"\x00\x8d\x90\x8b" + msgid.encode() + b"\x00" + pdu[rest:]


def delivery_ind(msgid, status):
    m = messages[msgid]
    date = int(time.time()).to_bytes(4, "big")
    pdu = b"\x8c\x86\x8d\x90\x8b" + msgid.encode() + b"\x00"
    for to in m["to"]:
        pdu += b"\x97" + to.encode("latin-1") + b"\x00"
    return pdu + b"\x85\x04" + date + b"\x95" + bytes([STATUS[status]])


def eaif_post(url, msgid, kind, body):
    m = messages[msgid]
    req = urllib.request.Request(url, data=body, method="POST", headers={
        "Content-Type": MMS_TYPE,
        "X-NOKIA-MMSC-Message-Type": kind,
        "X-NOKIA-MMSC-Message-Id": msgid,
        "X-NOKIA-MMSC-Version": "1.1",
        "X-NOKIA-MMSC-From": m["from"] or "unknown",
        "X-NOKIA-MMSC-To": ",".join(m["to"]) or "unknown"})
    with urllib.request.urlopen(req, timeout=20) as resp:
        return resp.status


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.0"

    def answer(self, code, body=b"", ctype="text/plain", extra=None):
        self.send_response(code)
        for k, v in (extra or {}).items():
            self.send_header(k, v)
        if body:
            self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        path = urlparse(self.path).path
        if path == "/messages":
            with lock:
                lines = ["%s %s %s %s" % (i, messages[i]["state"], messages[i]["kind"], ",".join(messages[i]["to"]))
                         for i in order]
            self.answer(200, ("\n".join(lines) + "\n").encode("latin-1"))
        elif path.startswith("/mms/") and path[5:] in messages:
            self.answer(200, retrieve_conf(path[5:]), MMS_TYPE)
        else:
            self.answer(404, b"not found\n")

    def do_POST(self):
        url = urlparse(self.path)
        query = {k: v[0] for k, v in parse_qs(url.query).items()}
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        if url.path in ("/deliver", "/report"):
            msgid = query.get("id", "")
            if msgid not in messages or "to" not in query:
                return self.answer(404, b"unknown message\n")
            try:
                if url.path == "/deliver":
                    code = eaif_post(query["to"], msgid, "MultiMediaMessage", messages[msgid]["pdu"])
                else:
                    status = query.get("status", "retrieved")
                    code = eaif_post(query["to"], msgid, "DeliveryReport", delivery_ind(msgid, status))
                    messages[msgid]["state"] = status
            except Exception as e:
                return self.answer(502, ("%s\n" % e).encode())
            return self.answer(200, ("%d\n" % code).encode())
        if url.path.startswith("/fail"):
            return self.answer(500, b"MMSC error\n")
        eaif = self.headers.get("X-NOKIA-MMSC-Message-Type")
        if len(body) < 2 or body[0] != 0x8C:
            return self.answer(400, b"not an MMS PDU\n")
        if eaif is not None:
            msgid, _ = store(body, "eaif", self.headers.get("X-NOKIA-MMSC-Message-Id"))
            return self.answer(204, extra={"X-NOKIA-MMSC-Message-Id": msgid, "X-NOKIA-MMSC-Version": "1.1"})
        if body[1] == 0x80:  # M-Send.req
            msgid, fields = store(body, "mm1")
            tid = [v for c, v, s, e in fields if c == 0x18]
            conf = b"\x8c\x81\x98" + (tid[0] if tid else b"0") + b"\x00\x8d\x90\x92\x80\x8b" + msgid.encode() + b"\x00"
            return self.answer(200, conf, MMS_TYPE)
        if body[1] == 0x83:  # M-NotifyResp.ind
            fields = headers(body)
            tid = [text(v) for c, v, s, e in fields if c == 0x18]
            with lock:
                if tid and tid[0] in notify_tids:
                    messages[notify_tids[tid[0]]]["state"] = "retrieved"
            return self.answer(204)
        return self.answer(400, b"unsupported message type\n")


if __name__ == "__main__":
    server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
    server.serve_forever()
