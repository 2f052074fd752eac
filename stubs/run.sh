#!/usr/bin/env bash
# The start: builds if needed, then runs the example (the host), which reads console commands from
# stdin. See README for the commands.
set -e
cd "$(dirname "$0")/.."
log=$(mktemp)
dotnet build example -nologo -v q </dev/null >"$log" 2>&1 || { cat "$log"; rm -f "$log"; exit 1; }
rm -f "$log"
dotnet example/bin/Debug/net10.0/Example.dll
