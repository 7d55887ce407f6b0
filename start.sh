#!/usr/bin/env bash
# Starts the game: builds it, starts the game server stand-in on loopback, then the host program
# (the game) in the foreground. The host reads its commands from standard input, or from the file
# given as the first argument. Settings are environment variables (README): GAMESERVER_PORT,
# SELRIFEN_ACCOUNT, SELRIFEN_PASSWORD, UNITY_SPEED, UNITY_PERSISTENT_DATA_PATH ...
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Game.slnx -nologo -v q
export GAMESERVER_PORT="${GAMESERVER_PORT:-21717}"
export SELRIFEN_SERVER_HOST="${SELRIFEN_SERVER_HOST:-localhost}"
export SELRIFEN_SERVER_PORT="${SELRIFEN_SERVER_PORT:-$GAMESERVER_PORT}"
mkdir -p PersistentData/server
log=PersistentData/server.log
UNITY_PERSISTENT_DATA_PATH="$PWD/PersistentData/server" dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll > "$log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until grep -q "GameServer listening" "$log"; do
  kill -0 $server 2>/dev/null || { cat "$log"; exit 1; }
  sleep 0.2
done
echo "game server: $(grep "GameServer listening" "$log") (its console: $log)"
dotnet stubs/Host/bin/Debug/net10.0/Host.dll "$@"
