#!/usr/bin/env bash
# Builds the launcher and starts it here against the stand-ins: stubs/server.py as its HTTP proxy
# (data folder SELDAVO2_DATA, stubs/data unless set) and the Arma 3 stand-in, in a run folder on an
# all-lowercase path (SELDAVO2_RUN, /tmp/seldavo2-run unless set). Without DISPLAY it runs under Xvfb.
set -e
repo=$(cd "$(dirname "$0")" && pwd)
run=${SELDAVO2_RUN:-/tmp/seldavo2-run}
port=${SELDAVO2_PORT:-8731}
dotnet build "$repo/src" -nologo -v q
mkdir -p "$run/mods" "$run/teamspeak" "$run/arma3" "$run/appdata/Arma 3/SELDAVO2"
cp "$repo/stubs/arma3/arma3_x64.exe" "$run/arma3/"
settings="$run/appdata/Arma 3/SELDAVO2/settings.ini"
[ -f "$settings" ] || sed -e "s|^modfolder=.*|modfolder=$run/mods|" -e "s|^arma3exe=.*|arma3exe=$run/arma3/arma3.exe|" \
    -e "s|^teamspeakfolder=.*|teamspeakfolder=$run/teamspeak|" "$repo/src/settings.default" > "$settings"
python3 "$repo/stubs/server.py" --data "${SELDAVO2_DATA:-$repo/stubs/data}" --port "$port" 2>> "$run/server.log" &
server=$!
trap 'kill $server' EXIT
sleep 1
export LocalAppData="$run/appdata" MONO_IOMAP=all http_proxy="http://127.0.0.1:$port"
command=(mono "$repo/src/bin/Debug/net48/SELDAVO2.exe")
[ -n "$DISPLAY" ] || command=(xvfb-run -a "${command[@]}")
"${command[@]}"
