#!/usr/bin/env python3
"""Stand-in for Pannon GSM's "SMS Futar" HTTP gateway, the peer of 035_torneLioPannon.

Submit side, on 127.0.0.1:<port>: GET /get?ClientID=..&Password=..&action=Submit&DestAddr=.. with
UserData (text, iso-8859-2) or UserDataBin (hex) plus decimal DataCodingScheme and ProtocolID.
A wrong client id or password answers status=-41, a missing or malformed parameter status=-11; an
accepted submit gets a fresh ServiceCenterTS (yyMMddHHmmss, the message's id with the number),
is printed as "submit <ServiceCenterTS> <DestAddr> <dcs> <text or udh:ud hex>" on stdout and
answered status=0&DestAddr=..&ServiceCenterTS=..
Incoming side, on request, to the connection's receive URL (stdin lines):
- "mo <OrigAddr> <DestAddr> <text>": action=DeliverMsg with UserData;
- "mob <OrigAddr> <DestAddr> <udh hex> <ud hex>": action=DeliverMsg with UserDataHeader and UserDataBin (8-bit);
- "dr <ServiceCenterTS> [StatusCode]": action=StatusRep for that submit (StatusCode 4 = delivered);
each prints "reply <HTTP status> <body>".
Usage: python3 pannon.py <port> <client id> <password> <receive URL of the connection>
"""
import datetime
import sys
import threading
import urllib.parse
import urllib.request
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

submits = {}   # ServiceCenterTS -> DestAddr
lock = threading.Lock()
last = [datetime.datetime.now()]


def fresh_ts():
    with lock:
        ts = max(datetime.datetime.now().replace(microsecond=0), last[0] + datetime.timedelta(seconds=1))
        last[0] = ts
        return ts.strftime("%y%m%d%H%M%S")


class Gateway(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urllib.parse.urlparse(self.path)
        q = {k: v[0] for k, v in urllib.parse.parse_qs(url.query, keep_blank_values=True,
                                                        encoding="iso-8859-2").items()}
        answer = self.submit(q) if url.path == "/get" and q.get("action") == "Submit" else "status=-11"
        data = answer.encode("ascii")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def submit(self, q):
        if q.get("ClientID") != client or q.get("Password") != password:
            return "status=-41"
        dest = q.get("DestAddr", "")
        try:
            if "UserDataBin" in q:
                dcs = int(q["DataCodingScheme"])
                int(q.get("ProtocolID", "0"))
                bytes.fromhex(q.get("UserDataHeader", "") + q["UserDataBin"])
                text = "%s:%s" % (q.get("UserDataHeader", ""), q["UserDataBin"])
            else:
                dcs, text = 0, q["UserData"]
        except (KeyError, ValueError):
            return "status=-11"
        if not dest.lstrip("+").isdigit():
            return "status=-11"
        ts = fresh_ts()
        with lock:
            submits[ts] = dest
        print("submit %s %s %d %s" % (ts, dest, dcs, text), flush=True)
        return "status=0&" + urllib.parse.urlencode({"DestAddr": dest, "ServiceCenterTS": ts})

    def log_message(self, *args):
        pass


def incoming(receive_url):
    for line in sys.stdin:
        parts = line.rstrip("\r\n").split(" ", 3)
        if parts[0] == "mo" and len(parts) == 4:
            q = {"action": "DeliverMsg", "ClientID": client, "OrigAddr": parts[1], "DestAddr": parts[2],
                 "UserData": parts[3], "ProtocolID": "0", "DataCodingScheme": "0"}
        elif parts[0] == "mob" and len(parts) == 4:
            udh, ud = parts[3].split(" ")
            q = {"action": "DeliverMsg", "ClientID": client, "OrigAddr": parts[1], "DestAddr": parts[2],
                 "UserDataHeader": udh, "UserDataBin": ud, "ProtocolID": "0", "DataCodingScheme": "4"}
        elif parts[0] == "dr" and len(parts) >= 2 and parts[1] in submits:
            q = {"action": "StatusRep", "ClientID": client, "DestAddr": submits[parts[1]],
                 "ServiceCenterTS": parts[1], "StatusCode": parts[2] if len(parts) > 2 else "4",
                 "DischargeTime": datetime.datetime.now().strftime("%y%m%d%H%M%S")}
        else:
            print("reply unknown request", flush=True)
            continue
        try:
            with urllib.request.urlopen(receive_url + "?" + urllib.parse.urlencode(q, encoding="iso-8859-1"),
                                        timeout=10) as r:
                print("reply %d %s" % (r.status, r.read().decode("utf-8").strip()), flush=True)
        except Exception as e:
            print("reply error %s" % e, flush=True)


if __name__ == "__main__":
    client, password = sys.argv[2], sys.argv[3]
    server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Gateway)
    threading.Thread(target=incoming, args=(sys.argv[4],), daemon=True).start()
    print("listening", server.server_address[1], flush=True)
    server.serve_forever()
