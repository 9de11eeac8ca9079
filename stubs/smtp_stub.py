# Stand-in for the SMTP server that EmailService/SendMail reach through MailKit
# (SmtpSettings Host/Port/From/Password): STARTTLS with the certificate that start.sh
# makes for localhost, AUTH LOGIN/PLAIN for From/Password only; each message is kept as stubs/mail/*.eml.
import os, ssl, threading, time
from aiosmtpd.controller import Controller
from aiosmtpd.smtp import AuthResult

here = os.path.dirname(os.path.abspath(__file__))
mail_dir = os.path.join(here, "mail")
port = int(os.environ.get("SMTP_STUB_PORT", "2525"))
user = os.environ.get("SMTP_STUB_USER", "ralmerel@localhost").encode()
password = os.environ.get("SMTP_STUB_PASSWORD", "smtp-local").encode()


def authenticator(server, session, envelope, mechanism, auth_data):
    return AuthResult(success=auth_data.login == user and auth_data.password == password, handled=False)


class Guardar:
    async def handle_DATA(self, server, session, envelope):
        os.makedirs(mail_dir, exist_ok=True)
        with open(os.path.join(mail_dir, f"{time.time_ns()}.eml"), "wb") as f:
            f.write(envelope.original_content)
        return "250 OK"


ctx = ssl.create_default_context(ssl.Purpose.CLIENT_AUTH)
ctx.load_cert_chain(os.path.join(here, "cert.pem"), os.path.join(here, "key.pem"))
Controller(Guardar(), hostname="127.0.0.1", port=port, server_hostname="localhost", tls_context=ctx,
           require_starttls=True, authenticator=authenticator, auth_require_tls=True).start()
print(f"smtp stub on 127.0.0.1:{port}", flush=True)
threading.Event().wait()
