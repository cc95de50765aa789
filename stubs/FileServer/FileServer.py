# Stand-in for the game's web server: serves the current folder as `python3 -m http.server` does and takes the avatar
# upload page (POST /PhotoUpload.aspx, GlobalPath.UPLOAD_PICTURE_ASPX), keeping the posted bytes in the file named by
# the second argument. No game rules. Usage: python3 FileServer.py PORT UPLOAD_FILE
import http.server
import sys


class Handler(http.server.SimpleHTTPRequestHandler):
    def do_POST(self):
        if self.path != "/PhotoUpload.aspx":
            self.send_error(404)
            return
        with open(sys.argv[2], "wb") as f:
            f.write(self.rfile.read(int(self.headers["Content-Length"])))
        self.send_response(200)
        self.end_headers()


http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
