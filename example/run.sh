#!/usr/bin/env bash
# Starts the web server stand-in on a free loopback port, points the game's web setting at it,
# runs the example, then stops the server.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build -nologo -v q stubs/WebServer/WebServer.csproj >/dev/null
dotnet build -nologo -v q example/Example.csproj >/dev/null
log=$(mktemp)
dotnet stubs/WebServer/bin/Debug/net10.0/WebServer.dll 0 example >"$log" &
server=$!
trap 'kill $server; rm -f "$log"' EXIT
until grep -q "listening" "$log"; do sleep 0.1; done
export WEB_BASE_URL=$(grep -o "http://[0-9.:]*" "$log")
export PLAYERPREFS_FILE=$(mktemp -u)
dotnet example/bin/Debug/net10.0/Example.dll
