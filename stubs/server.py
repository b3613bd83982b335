# Stand-in for the Ralsalix servers: serves FOLDER as http://updates.example/update_gunz
# to requests in proxy form (http_proxy=http://127.0.0.1:PORT), and listens on the game
# server's port so that the launcher shows Online.
# Use: python3 server.py FOLDER PORT
import functools, http.server, socket, sys, urllib.parse

class Handler(http.server.SimpleHTTPRequestHandler):
    def translate_path(self, path):
        return super().translate_path(urllib.parse.urlsplit(path).path.replace("/update_gunz", "", 1))

game = socket.create_server(("127.0.0.1", 6000))
handler = functools.partial(Handler, directory=sys.argv[1])
http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[2])), handler).serve_forever()
