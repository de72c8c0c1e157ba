#!/usr/bin/env bash
# Makes the localhost certificate that the dialer stand-in and the tests serve, when it is missing,
# exports it as a PFX that Mono reads, and makes Mono trust it (cert-sync --user).
set -euo pipefail
cd "$(dirname "$0")"

if [ ! -f cert.pem ] || [ ! -f key.pem ] || [ ! -f localhost.pfx ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -keyout key.pem -out cert.pem \
        -subj "/CN=localhost" -addext "subjectAltName=DNS:localhost"
    openssl pkcs12 -export -in cert.pem -inkey key.pem -out localhost.pfx -passout pass: \
        -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1
fi

# cert-sync names its BTLS store files by subject: when an older localhost certificate is there, the
# first run writes the new one and then deletes that same file as the old one's. The second run
# finds the store without it and adds it again; when the store already has it, it changes nothing.
cert-sync --user cert.pem
cert-sync --user cert.pem
