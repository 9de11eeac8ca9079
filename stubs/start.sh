#!/bin/bash
# Starts the stand-ins (smtp_stub.py on 2525, dipomex_stub.py on 8085) on loopback when not running yet.
set -e
cd "$(dirname "$0")"
if ! dpkg -s python3-aiosmtpd openssl ca-certificates >/dev/null 2>&1; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y python3-aiosmtpd openssl ca-certificates
fi
if [ ! -f cert.pem ] || [ ! -f key.pem ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -keyout key.pem -out cert.pem \
    -subj "/CN=localhost" -addext "subjectAltName=DNS:localhost"
fi
crt=/usr/local/share/ca-certificates/ralmerel-smtp-stub.crt
if ! cmp -s cert.pem "$crt"; then
  cp cert.pem "$crt"
  update-ca-certificates
fi
up() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
up 2525 || { nohup /usr/bin/python3 smtp_stub.py >>smtp.log 2>&1 & }
up 8085 || { nohup /usr/bin/python3 dipomex_stub.py >>dipomex.log 2>&1 & }
for i in $(seq 50); do
  if up 2525 && up 8085; then exit 0; fi
  sleep 0.2
done
echo "stubs did not start; see stubs/smtp.log and stubs/dipomex.log" >&2
exit 1
