#!/usr/bin/env bash
# Starts the site through start.sh, drives it over HTTP with curl and stops it again; the last line says "N passed, N failed".
cd "$(dirname "$0")"
site=http://127.0.0.1:8080
run=$(date +%s%N)
setsid ./start.sh > /tmp/songstore-test.log 2>&1 &
pid=$!
trap 'kill -- -$pid' EXIT
for i in $(seq 180); do curl -sf -o /dev/null $site/Store && break; sleep 1; done
passed=0 failed=0
check() { # a name, then a command that succeeds when the job works
    if "${@:2}"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1"; fi
}
get() { curl -s -b /tmp/songstore-cookies -c /tmp/songstore-cookies "$site$@"; }
has() { get "${@:2}" | grep -q "$1"; }
sql() { PGPASSWORD=songstore psql -h localhost -U songstore songstore -tAc "$1"; }

check "home page" has "Welcome to the Song Store" /
check "store index" has "hello from index" /Store

echo "$passed passed, $failed failed"
[ $failed -eq 0 ]
