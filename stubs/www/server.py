#!/usr/bin/env python3
"""Stand-in for the maker's download server (dorvobex.se, downloads.example) and checkip.dyndns.org.

Serves this folder on port 80 and, with the host folder's certificate, on 443 of 127.0.0.1.
At start it builds downlwebtid/webtid_bb.exe and webtid_pre.exe, zip archives of site/ (a small
stand-in WEBTID site) carrying the released and the pre-release version, into the host folder.
Each request is logged to HOST_DIR/www.log, beginning with the port it came in on.
Usage: server.py WWW_DIR HOST_DIR
"""
import http.server, io, os, ssl, sys, threading, zipfile

WWW, HOST = sys.argv[1], sys.argv[2]
BUILT = os.path.join(HOST, 'www-built')

def build(name, version_file):
    os.makedirs(os.path.join(BUILT, 'downlwebtid'), exist_ok=True)
    with zipfile.ZipFile(os.path.join(BUILT, 'downlwebtid', name), 'w', zipfile.ZIP_DEFLATED) as z:
        for entry in sorted(os.listdir(os.path.join(WWW, 'site'))):
            z.write(os.path.join(WWW, 'site', entry), entry)
        z.write(version_file, 'webtid_curver.txt')

build('webtid_bb.exe', os.path.join(WWW, 'webtid', 'webtid_curver.txt'))
build('webtid_pre.exe', os.path.join(WWW, 'webtid', 'webtid_curver_pre.txt'))

class Handler(http.server.SimpleHTTPRequestHandler):
    def translate_path(self, path):
        built = http.server.SimpleHTTPRequestHandler.translate_path(self, path).replace(WWW, BUILT, 1)
        return built if os.path.isfile(built) else http.server.SimpleHTTPRequestHandler.translate_path(self, path)

    def do_GET(self):
        if self.headers.get('Host', '').split(':')[0] == 'checkip.dyndns.org':
            body = ('<html><head><title>Current IP Check</title></head><body>Current IP Address: %s</body></html>'
                    % self.client_address[0]).encode()
            self.send_response(200)
            self.send_header('Content-Type', 'text/html')
            self.send_header('Content-Length', str(len(body)))
            self.end_headers()
            self.wfile.write(body)
            return
        super().do_GET()

    def log_message(self, fmt, *args):
        with open(os.path.join(HOST, 'www.log'), 'a') as log:
            log.write('%s %s %s\n' % (self.server.server_address[1], self.headers.get('Host', ''), fmt % args))

def serve(port, tls):
    server = http.server.ThreadingHTTPServer(('127.0.0.1', port), lambda *a: Handler(*a, directory=WWW))
    if tls:
        ctx = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
        ctx.load_cert_chain(os.path.join(HOST, 'server.pem'), os.path.join(HOST, 'server.key'))
        server.socket = ctx.wrap_socket(server.socket, server_side=True)
    server.serve_forever()

threading.Thread(target=serve, args=(443, True), daemon=True).start()
serve(80, False)
