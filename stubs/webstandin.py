#!/usr/bin/env python3
"""Web stand-in for the console's test button (Console.readWWW and Console.CheckUpdates).

Stands in for http://showip.net/ (public address lookup) and for
http://www.vendor-support.example/CT7/ct7-download.html (software versions and manual
revision), which cannot be reached here. It is an HTTP proxy on 127.0.0.1: requests arrive
with absolute URLs and are answered by host; any other host or page gets 404. The versions
come from webstandin-versions.txt beside this file.

Start: python3 stubs/webstandin.py [port]   (default 8087)
Then run the program with http_proxy=http://127.0.0.1:<port>
"""
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit

DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), "webstandin-versions.txt")
# CheckUpdates takes a fixed number of characters right after each label.
LABELS = [("Console", "CT7 Console software version:", 12), ("DSP", "CT7 DSP software version:", 12),
          ("OLED", "CT7 OLED software version:", 12), ("Manual", "CT7 User Manual revision:", 6)]


def download_page():
    values = {}
    with open(DATA) as f:
        for line in f:
            if "=" in line and not line.lstrip().startswith("#"):
                key, value = line.split("=", 1)
                values[key.strip()] = value.strip()
    rows = []
    for key, label, width in LABELS:
        value = values.get(key, "")
        if len(value) > width:
            sys.stderr.write("webstandin: %s value '%s' is longer than %d characters\n" % (key, value, width))
        rows.append("<p>%s%s</p>\n" % (label, value.ljust(width)))
    return "<html><body><h1>CT7 downloads</h1>\n%s</body></html>\n" % "".join(rows)


def showip_page(address):
    # readWWW keeps 80 characters from the input tag and ends the value 2 characters before "/>".
    return ('<html><body>\n<input id="checkip" type="text" value="%s" />\n'
            '%s</body></html>\n' % (address, " " * 80))


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        host = (self.headers.get("Host") or url.netloc).split(":")[0].lower()
        path = url.path.strip() or "/"
        if host == "showip.net":
            body = showip_page(self.client_address[0])
        elif host == "www.vendor-support.example" and path == "/CT7/ct7-download.html":
            body = download_page()
        else:
            self.send_error(404)
            return
        data = body.encode()
        self.send_response(200)
        self.send_header("Content-Type", "text/html; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8087
    print("webstandin on http://127.0.0.1:%d" % port, flush=True)
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
