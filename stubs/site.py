# Stand-in for the listing site, which can't be reached here: serves site.json on 127.0.0.1.
# Usage: python3 stubs/site.py PORT
import html, json, os, sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlparse

DATA = json.load(open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "site.json")))


class Site(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        q = {k: v[0] for k, v in parse_qs(url.query).items()}
        user = url.path[len("/api/users/"):]
        if url.path == "/search":
            page = int(q.get("page", 1))
            ads = [a for a in DATA["ads"] if a["category"] == q.get("category") and q.get("q", "").lower() in a["title"].lower()]
            self.answer("".join('<a data-user="%s">%s</a>' % (a["user"], html.escape(a["title"])) for a in ads[page * 2 - 2:page * 2]))
        elif url.path.startswith("/api/users/") and user in DATA["users"]:
            self.answer(json.dumps({"data": DATA["users"][user]}))
        else:
            self.send_error(404)

    def answer(self, body):
        self.send_response(200)
        self.end_headers()
        self.wfile.write(body.encode())


HTTPServer(("127.0.0.1", int(sys.argv[1])), Site).serve_forever()
