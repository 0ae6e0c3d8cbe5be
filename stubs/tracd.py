#!/usr/bin/env python3
"""Stand-in for a Trac server with its XML-RPC plug-in, for the extension's tests and the
README's start: python3 stubs/tracd.py PORT TICKETS.json USER:PASSWORD

/xmlrpc answers anyone; /login/xmlrpc answers only the given HTTP Basic credentials.
It serves ticket.get and ticket.query over the tickets of the JSON file."""
import base64
import datetime
import json
import os
import sys
from xmlrpc.client import Fault
from xmlrpc.server import SimpleXMLRPCRequestHandler, SimpleXMLRPCServer

port, tickets_file, credentials = int(sys.argv[1]), sys.argv[2], sys.argv[3]
with open(tickets_file) as f:
    tickets = {t["id"]: t for t in json.load(f)}
changed = datetime.datetime.fromtimestamp(int(os.path.getmtime(tickets_file)))
authorization = "Basic " + base64.b64encode(credentials.encode()).decode()


class Handler(SimpleXMLRPCRequestHandler):
    rpc_paths = ("/xmlrpc", "/login/xmlrpc")

    def do_POST(self):
        if self.path == "/login/xmlrpc" and self.headers.get("Authorization") != authorization:
            self.rfile.read(int(self.headers.get("Content-Length", 0)))
            self.send_response(401)
            self.send_header("WWW-Authenticate", 'Basic realm="trac"')
            self.send_header("Content-Length", "0")
            self.end_headers()
            return
        super().do_POST()


def get(id):
    if id not in tickets:
        raise Fault(404, "Ticket %d does not exist." % id)
    return [id, changed, changed, {k: v for k, v in tickets[id].items() if k != "id"}]


def matches(ticket, clause):
    field, op, value = clause.partition("!=") if "!=" in clause else clause.partition("=")
    return (str(ticket.get(field, "")) == value) != (op == "!=")


def query(qstr="status!=closed"):
    clauses = [c for c in qstr.split("&") if c]
    return sorted(id for id, t in tickets.items() if all(matches(t, c) for c in clauses))


server = SimpleXMLRPCServer(("127.0.0.1", port), Handler)
server.register_function(get, "ticket.get")
server.register_function(query, "ticket.query")
server.serve_forever()
