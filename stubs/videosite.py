#!/usr/bin/env python3
"""Stand-in for the video site that AllInOneVideoFramework downloads its video DB from (the real
site no longer exists). Serves, on 127.0.0.1 only:
  /wikipage     the wiki page: <div class="wikidoc"> holds the URL of this server's Index.xml
  /Index.xml    one <XML><File UpdateDate="...">DBn.xml</File><URL>...</URL></XML> for each DB*.xml
                in the data folder; UpdateDate is the file's modification time
  /DBn.xml      that file of the data folder
A proxied request (a full URL in the request line) is answered by its path, so the program reaches
this server through its HTTP proxy setting.

    python3 stubs/videosite.py [--port 8080] [--data FOLDER]   (default FOLDER: stubs/, beside this file)
"""
import argparse
import datetime
import glob
import html
import os
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit
from xml.sax.saxutils import escape, quoteattr


class VideoSite(BaseHTTPRequestHandler):
    def do_GET(self):
        path = urlsplit(self.path).path
        root = "http://127.0.0.1:%d/" % self.server.server_port
        if path == "/wikipage":
            self.answer("text/html", '<html><body><div class="wikidoc">%s</div></body></html>'
                        % html.escape(root + "Index.xml"))
        elif path == "/Index.xml":
            records = []
            for file in sorted(glob.glob(os.path.join(self.server.data, "DB*.xml"))):
                name = os.path.basename(file)
                date = datetime.datetime.fromtimestamp(os.path.getmtime(file)).isoformat()
                records.append("<XML><File UpdateDate=%s>%s</File><URL>%s</URL></XML>"
                               % (quoteattr(date), escape(name), escape(root + name)))
            self.answer("text/xml", "<Index>%s</Index>" % "".join(records))
        else:
            name = path.lstrip("/")
            file = os.path.join(self.server.data, name)
            if name.startswith("DB") and name.endswith(".xml") and "/" not in name and os.path.isfile(file):
                with open(file, encoding="utf-8") as f:
                    self.answer("text/xml", f.read())
            else:
                self.send_error(404)

    def answer(self, content_type, text):
        body = text.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", content_type + "; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    parser = argparse.ArgumentParser(description="Stand-in for the video site on 127.0.0.1")
    parser.add_argument("--port", type=int, default=8080)
    parser.add_argument("--data", default=os.path.dirname(os.path.abspath(__file__)))
    args = parser.parse_args()
    server = ThreadingHTTPServer(("127.0.0.1", args.port), VideoSite)
    server.data = args.data
    server.serve_forever()
