#!/usr/bin/env bash
# Starts the web API stand-in on the port of App.config's api.endpoint, then the app on the phone
# stand-in, which reads touch commands from standard input; the API stops when the app quits.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build -v q -nologo stubs/RalraTixApi/RalraTixApi.csproj >/dev/null
dotnet build -v q -nologo stubs/HeadlessHost/HeadlessHost.csproj >/dev/null
endpoint=$(sed -n 's/.*key="api.endpoint" value="\([^"]*\)".*/\1/p' 001_RalraTix/App.config)
url=$(echo "$endpoint" | sed 's|\(https\?://[^/]*\).*|\1|')
dotnet stubs/RalraTixApi/bin/Debug/net10.0/RalraTixApi.dll --urls "$url" >/dev/null 2>&1 &
api=$!
trap 'kill $api 2>/dev/null' EXIT
hostport=${url#*://}
for i in $(seq 1 50); do (echo > "/dev/tcp/${hostport%:*}/${hostport##*:}") 2>/dev/null && break; sleep 0.2; done
dotnet stubs/HeadlessHost/bin/Debug/net10.0/HeadlessHost.dll
