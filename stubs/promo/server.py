"""Stand-in for the cross-promotion server, on 127.0.0.1:8081 (python3, standard library only).

GET /three/cpversion gives the bundle's version; GET /crosspromotion/three/CrossPromotion.unity3d
gives the bundle: the folder CrossPromotion/ beside this file (a `url` file with the store links,
one icon a link) zipped.
"""
import io
import os
import zipfile
from http.server import BaseHTTPRequestHandler, HTTPServer

VERSION = b"1"
FOLDER = os.path.join(os.path.dirname(os.path.abspath(__file__)), "CrossPromotion")


def bundle():
    data = io.BytesIO()
    with zipfile.ZipFile(data, "w") as archive:
        for name in sorted(os.listdir(FOLDER)):
            archive.write(os.path.join(FOLDER, name), name)
    return data.getvalue()


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        routes = {"/three/cpversion": lambda: VERSION,
                  "/crosspromotion/three/CrossPromotion.unity3d": bundle}
        if self.path not in routes:
            self.send_error(404)
            return
        body = routes[self.path]()
        self.send_response(200)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", 8081), Handler).serve_forever()
