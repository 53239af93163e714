#!/usr/bin/env python3
"""Stand-in for a paging carrier's SNPP server (RFC 1861, level 1), the peer of 010_telveRix.

On 127.0.0.1:<port> it greets with 220 and takes PAGE <pager id>, MESS <text>, SEND, RESE, HELP and
QUIT, each line ending in CRLF as the protocol asks (a line ending in a bare LF is refused with 500).
SEND needs a PAGE and a MESS before it; it queues the page under a fresh id, prints
"page <id> <pager id> <text>" on stdout and answers "250 Message Sent Successfully (id <id>)".
Usage: python3 snpp.py <port>
"""
import itertools
import socketserver
import sys

ids = itertools.count(1)


class Session(socketserver.StreamRequestHandler):
    def reply(self, line):
        self.wfile.write((line + "\r\n").encode("utf-8"))

    def handle(self):
        pagers, text = [], None
        self.reply("220 SNPP (V3) Gateway Ready")
        for raw in self.rfile:
            if not raw.endswith(b"\r\n"):
                self.reply("500 Command line must end in CRLF")
                continue
            line = raw[:-2].decode("utf-8", "replace")
            cmd, _, arg = line.partition(" ")
            cmd = cmd.upper()
            if cmd == "PAGE" and arg.strip():
                pagers.append(arg.strip())
                self.reply("250 Pager ID Accepted")
            elif cmd == "MESS" and arg:
                if text is not None:
                    self.reply("503 ERROR, Message Already Entered")
                else:
                    text = arg
                    self.reply("250 Message OK")
            elif cmd == "SEND":
                if not pagers or text is None:
                    self.reply("503 Error, Pager ID or Message Incomplete")
                else:
                    page_id = next(ids)
                    for pager in pagers:
                        print("page %d %s %s" % (page_id, pager, text), flush=True)
                    pagers, text = [], None
                    self.reply("250 Message Sent Successfully (id %d)" % page_id)
            elif cmd == "RESE":
                pagers, text = [], None
                self.reply("250 RESET OK")
            elif cmd == "HELP":
                self.reply("214 PAGE <Pager ID>, MESS <Message>, SEND, RESE, QUIT")
                self.reply("250 End of Help Information")
            elif cmd == "QUIT":
                self.reply("221 OK, Goodbye")
                return
            elif cmd in ("PAGE", "MESS"):
                self.reply("550 Error, Invalid Argument")
            else:
                self.reply("500 Command Not Implemented, Try Again")


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    with Server(("127.0.0.1", int(sys.argv[1])), Session) as server:
        print("listening", server.server_address[1], flush=True)
        server.serve_forever()
