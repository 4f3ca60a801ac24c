#!/usr/bin/env python3
"""Remplacant de l'API de transfert CinetPay (client.cinetpay.com/v1), qui ne peut pas etre jointe ici.

Il sert sur 127.0.0.1 les quatre chemins qu'appelle le service :
  POST auth/login (apikey, password)      -> jeton pour la cle et le mot de passe donnes au demarrage, refus sinon
  POST transfer/contact?token=            -> garde les contacts envoyes (data = liste JSON)
  GET  transfer/check/balance?token=      -> solde restant du compte de transfert
  POST transfer/money/send/contact?token= -> envoie aux seuls contacts connus, dans la limite du solde, et le diminue
Demarrage : python3 stubs/cinetpay.py --port 8734 --apikey CLE --password MOTDEPASSE --solde 100000
"""
import argparse
import json
import secrets
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

ETAT = {"jetons": set(), "contacts": set(), "solde": 0.0}
VERROU = threading.Lock()


class Gestionnaire(BaseHTTPRequestHandler):
    def _repondre(self, statut, corps):
        donnees = json.dumps(corps).encode("utf-8")
        self.send_response(statut)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(donnees)))
        self.end_headers()
        self.wfile.write(donnees)

    def _refus(self, statut, message):
        self._repondre(statut, {"code": statut, "message": message, "data": None})

    def _requete(self):
        url = urlparse(self.path)
        requete = {k: v[0] for k, v in parse_qs(url.query).items()}
        longueur = int(self.headers.get("Content-Length") or 0)
        if longueur:
            requete.update({k: v[0] for k, v in parse_qs(self.rfile.read(longueur).decode("utf-8")).items()})
        return url.path.rstrip("/"), requete

    def do_GET(self):
        chemin, requete = self._requete()
        if not chemin.endswith("/transfer/check/balance"):
            return self._refus(404, "NOT_FOUND")
        if requete.get("token") not in ETAT["jetons"]:
            return self._refus(401, "INVALID_TOKEN")
        with VERROU:
            solde = "%d" % ETAT["solde"]
        self._repondre(200, {"code": 0, "message": "OPERATION_SUCCES", "data": {"amount": solde, "inUsing": "0", "available": solde}})

    def do_POST(self):
        chemin, requete = self._requete()
        if chemin.endswith("/auth/login"):
            if requete.get("apikey") != ARGS.apikey or requete.get("password") != ARGS.password:
                return self._refus(401, "INVALID_CREDENTIALS")
            jeton = secrets.token_hex(16)
            with VERROU:
                ETAT["jetons"].add(jeton)
            return self._repondre(200, {"code": 0, "message": "OPERATION_SUCCES", "data": {"token": jeton}})
        if requete.get("token") not in ETAT["jetons"]:
            return self._refus(401, "INVALID_TOKEN")
        elements = json.loads(requete.get("data") or "[]")
        if chemin.endswith("/transfer/contact"):
            with VERROU:
                for contact in elements:
                    ETAT["contacts"].add(str(contact.get("prefix")) + str(contact.get("phone")))
            return self._repondre(200, {"code": 0, "message": "OPERATION_SUCCES", "data": [[dict(c, code=0, status="success") for c in elements]]})
        if chemin.endswith("/transfer/money/send/contact"):
            with VERROU:
                inconnus = [e for e in elements if str(e.get("prefix")) + str(e.get("phone")) not in ETAT["contacts"]]
                total = sum(float(e.get("amount") or 0) for e in elements)
                if inconnus:
                    return self._repondre(200, {"code": 723, "message": "CONTACT_NOT_FOUND", "data": None})
                if total > ETAT["solde"]:
                    return self._repondre(200, {"code": 602, "message": "INSUFFICIENT_BALANCE", "data": None})
                ETAT["solde"] -= total
            return self._repondre(200, {"code": 0, "message": "OPERATION_SUCCES", "data": [[dict(e, status="NEW") for e in elements]]})
        self._refus(404, "NOT_FOUND")

    def log_message(self, format, *args):
        pass


if __name__ == "__main__":
    parametres = argparse.ArgumentParser(description="Remplacant de l'API de transfert CinetPay")
    parametres.add_argument("--port", type=int, default=8734)
    parametres.add_argument("--apikey", required=True)
    parametres.add_argument("--password", required=True)
    parametres.add_argument("--solde", type=float, required=True)
    ARGS = parametres.parse_args()
    ETAT["solde"] = ARGS.solde
    print("Remplacant CinetPay sur http://127.0.0.1:%d/v1/" % ARGS.port, flush=True)
    ThreadingHTTPServer(("127.0.0.1", ARGS.port), Gestionnaire).serve_forever()
