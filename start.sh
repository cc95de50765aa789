#!/usr/bin/env bash
# Starts the game server stand-in (127.0.0.1:1536), the file server with the upload page (127.0.0.1:8380) and the player.
# The player reads this terminal; the game server reads .run/server.in, e.g. from a second terminal:
#   echo 'send 2 18 u8:0' > .run/server.in      (its output: tail -f .run/server.log)
# The servers stop when the player quits.
set -eu
cd "$(dirname "$0")"
repo=$(pwd)
dotnet build stubs/GameServer/GameServer.csproj -nologo -v q
dotnet build stubs/UnityPlayer/UnityPlayer.csproj -nologo -v q

mkdir -p .run/persistent
rm -f .run/server.in
mkfifo .run/server.in
exec 3<>.run/server.in
mono stubs/GameServer/bin/Debug/net48/GameServer.exe 1536 <&3 >.run/server.log 2>&1 &
server=$!
(cd data/FileServer && exec python3 "$repo/stubs/FileServer/FileServer.py" 8380 "$repo/.run/upload") >.run/http.log 2>&1 &
http=$!
trap 'kill $server $http 2>/dev/null; rm -f .run/server.in' EXIT
for i in $(seq 50); do (exec 4<>/dev/tcp/127.0.0.1/8380) 2>/dev/null && break; sleep 0.1; done

UNITY_DATA_PATH="$repo/data" UNITY_PERSISTENT_DATA_PATH="$repo/.run/persistent" \
    mono stubs/UnityPlayer/bin/Debug/net48/UnityPlayer.exe
