#!/usr/bin/env bash
# Starts the stand-in game server (stubs/GameServer), then the Player with the given arguments,
# and stops the server when the Player ends.
#   examples/play.sh [SCENE] [--input FILE] [--data DIR] [--state FILE]
# --state is the server's state file (default: pelbelor-server.json in the temp folder); the other
# arguments go to the Player.
set -e
cd "$(dirname "$0")/.."

state="${TMPDIR:-/tmp}/pelbelor-server.json"
args=()
while [ $# -gt 0 ]; do
	if [ "$1" = "--state" ] && [ $# -gt 1 ]; then
		state="$2"
		shift 2
	else
		args+=("$1")
		shift
	fi
done

log="$(mktemp)"
dotnet run --project stubs/GameServer -- --state "$state" > "$log" 2>&1 &
server=$!
stop_server() {
	pkill -P "$server" 2>/dev/null || true
	kill "$server" 2>/dev/null || true
	wait "$server" 2>/dev/null || true
	rm -f "$log"
}
trap stop_server EXIT

# The server says when it listens.
until grep -q "listening" "$log"; do
	if ! kill -0 "$server" 2>/dev/null; then
		cat "$log" >&2
		exit 1
	fi
	sleep 0.2
done

dotnet run --project examples/Player -- "${args[@]}"
