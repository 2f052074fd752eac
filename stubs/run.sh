#!/usr/bin/env bash
# The start: builds if needed, starts the web services stand-in on a free loopback port, then runs
# the example (the host), which reads console commands from stdin. See README for the commands.
set -e
cd "$(dirname "$0")/.."
log=$(mktemp)
trap 'kill "$services" 2>/dev/null; rm -f "$log"' EXIT
for project in example stubs/WebServices; do
	dotnet build "$project" -nologo -v q </dev/null >"$log" 2>&1 || { cat "$log"; exit 1; }
done
dotnet stubs/WebServices/bin/Debug/net10.0/WebServices.dll >"$log" &
services=$!
until grep -q "listening on" "$log"; do
	kill -0 "$services" 2>/dev/null || { cat "$log"; exit 1; }
	sleep 0.1
done
export UNITY_WWW_HOST="http://127.0.0.1:$(sed -n 's/listening on //p' "$log")"
dotnet example/bin/Debug/net10.0/Example.dll
