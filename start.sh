#!/usr/bin/env bash
# Builds and starts the program with the stand-ins in stubs/ (see README): the Windows 7
# stand-in library is preloaded, and the board stand-in serves on a pseudo-terminal at
# $BOARD_PORT (default /tmp/ttyBoard) until the program exits. Arguments go to the board
# stand-in, e.g. ./start.sh --period 0.05 for a 30 second calibration.
set -e
cd "$(dirname "$0")"
dotnet build src/ArduinoConsole.csproj
gcc -shared -fPIC -o stubs/libwin7.so stubs/win7.c -ldl
port=${BOARD_PORT:-/tmp/ttyBoard}
python3 stubs/board.py "$port" "$@" &
board=$!
trap 'kill $board' EXIT
while [ ! -e "$port" ]; do sleep 0.1; done
echo "Board stand-in ready: type $port in the port box."
run=(env TZ=UTC LD_PRELOAD="$PWD/stubs/libwin7.so" mono src/bin/Debug/net48/ArduinoConsole.exe)
if [ -n "${DISPLAY:-}" ]; then "${run[@]}"; else xvfb-run -a "${run[@]}"; fi
