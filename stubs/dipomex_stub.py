# Stand-in for the DIPOMEX postal-code API (api.tau.com.mx/dipomex/v1) that
# CatalogosController.BuscarCP calls: GET <Dipomex:Url>/codigo_postal?cp=N answers from codigos_postales.csv.
import csv, json, os
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlparse, parse_qs

here = os.path.dirname(os.path.abspath(__file__))
codigos = {}
with open(os.path.join(here, "codigos_postales.csv"), encoding="utf-8") as f:
    for r in csv.DictReader(f):
        c = codigos.setdefault(r["cp"], {"estado": r["estado"], "municipio": r["municipio"], "codigo_postal": r["cp"], "colonias": []})
        c["colonias"].append(r["colonia"])


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        if not url.path.endswith("/codigo_postal"):
            return self.answer(404, {"error": True, "message": "Recurso no encontrado"})
        cp = parse_qs(url.query).get("cp", [""])[0].zfill(5)
        if cp in codigos:
            return self.answer(200, {"error": False, "message": "Procesamiento correcto.", "codigo_postal": codigos[cp]})
        self.answer(200, {"error": True, "message": "No se encontró el código postal"})

    def answer(self, status, body):
        data = json.dumps(body, ensure_ascii=False).encode()
        self.send_response(status)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


port = int(os.environ.get("DIPOMEX_STUB_PORT", "8085"))
print(f"dipomex stub on 127.0.0.1:{port}", flush=True)
ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
