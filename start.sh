#!/usr/bin/env bash
# Builds the site, then serves it on http://127.0.0.1:8080 (nginx in front of fastcgi-mono-server4) until stopped.
set -e
cd "$(dirname "$0")"
dotnet build src -nologo -v q
(cd src && npm install --no-audit --no-fund --loglevel error)
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 &
trap "kill $!" EXIT
nginx -p "$PWD" -c nginx.conf
