#!/usr/bin/env bash
# The start: builds everything, starts the score server stand-in on loopback, points the game's
# server address at it (HTTP_PROXY) and runs the game on the commands read from standard input.
set -euo pipefail
root="$(cd "$(dirname "$0")/.." && pwd)"
port="${GAMESERVER_PORT:-5080}"
dotnet build "$root/Game.slnx" -nologo -v quiet >&2
# GAMESERVER=off runs the game with the server stopped: nothing answers on the port.
if [ "${GAMESERVER:-on}" != off ]; then
  dotnet "$root/stubs/GameServer/bin/Debug/net10.0/GameServer.dll" "http://127.0.0.1:$port" >/dev/null &
  server=$!
  trap 'kill $server 2>/dev/null' EXIT
  for _ in $(seq 100); do (echo >"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.1; done
fi
HTTP_PROXY="http://127.0.0.1:$port" dotnet "$root/host/bin/Debug/net10.0/Host.dll"
