#!/usr/bin/env python3
"""Stand-in for AutoUpdater's update server (the host of Resources.ServerUpdaterUrl), for tries and tests.

POST /updates/ with the form field `software` (a JSON array of {"name", "client_version"}): the items
whose name is in catalog.json with a newer version are kept as a page, and the page's address is the
answer; an empty body when nothing is newer. GET of that address: an HTML list of name, installed
version and newest version.

Usage: python3 stubs/update_server.py [port]   (listens on 127.0.0.1, port 8080 by default)
"""
import html
import json
import os
import re
import sys
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs

CATALOG_PATH = os.path.join(os.path.dirname(os.path.abspath(__file__)), "catalog.json")
PAGE_PREFIX = "/updates/page/"

pages = {}
pages_lock = threading.Lock()


def version_key(version):
    """Numbers compared part by part: "1.10" is newer than "1.9"; a missing part counts as 0."""
    parts = [int(re.match(r"\d*", part).group() or 0) for part in str(version).split(".")]
    while parts and parts[-1] == 0:
        parts.pop()
    return parts


def newer_items(software, catalog):
    items = []
    for item in software:
        name, installed = item.get("name"), item.get("client_version") or ""
        if name in catalog and version_key(catalog[name]) > version_key(installed):
            items.append((name, installed, catalog[name]))
    return items


class UpdateHandler(BaseHTTPRequestHandler):
    def send(self, status, body, content_type="text/plain; charset=utf-8"):
        data = body.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_POST(self):
        if self.path.rstrip("/") != "/updates":
            return self.send(404, "not found")
        length = int(self.headers.get("Content-Length") or 0)
        form = parse_qs(self.rfile.read(length).decode("utf-8"))
        try:
            software = json.loads(form.get("software", ["[]"])[0])
        except ValueError:
            return self.send(400, "software is not JSON")
        with open(CATALOG_PATH, encoding="utf-8") as catalog_file:
            items = newer_items(software, json.load(catalog_file))
        if not items:
            return self.send(200, "")
        with pages_lock:
            page_id = str(len(pages) + 1)
            pages[page_id] = items
        self.send(200, PAGE_PREFIX + page_id)

    def do_GET(self):
        with pages_lock:
            items = pages.get(self.path[len(PAGE_PREFIX):]) if self.path.startswith(PAGE_PREFIX) else None
        if items is None:
            return self.send(404, "not found")
        rows = "".join("<tr><td>%s</td><td>%s</td><td>%s</td></tr>\n" % tuple(html.escape(v) for v in item)
                       for item in items)
        self.send(200, "<html><body><h1>Updates</h1><table>\n"
                       "<tr><th>Name</th><th>Installed</th><th>Newest</th></tr>\n%s</table></body></html>\n" % rows,
                  "text/html; charset=utf-8")


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8080
    server = ThreadingHTTPServer(("127.0.0.1", port), UpdateHandler)
    print("update server stand-in on http://127.0.0.1:%d/updates/" % port, flush=True)
    server.serve_forever()
