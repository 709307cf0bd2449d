#!/usr/bin/env bash
# Starts the setup wizard against the stand-ins in stubs/: builds when needed, serves the update
# folder on 127.0.0.1:$UPDATES_PORT (default 8380), puts the service-control stand-ins on PATH and
# runs the program in run/, a working folder holding the stand-in's TaltaVik.xml.
# Arguments go to the program:  ./start.sh [/profile]
set -e
root=$(cd "$(dirname "$0")" && pwd)
port=${UPDATES_PORT:-8380}
command -v mono >/dev/null || { apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete xvfb xauth; }
dotnet build "$root/src/TaltaVik.csproj" -c Release -nologo -v q
mkdir -p "$root/run"
bash "$root/stubs/updates/make-updates.sh" "$root/run/updates" "$port"
cp "$root/run/updates/TaltaVik.xml" "$root/run/"
python3 -m http.server --bind 127.0.0.1 "$port" --directory "$root/run/updates" > "$root/run/updates.log" 2>&1 &
server=$!
trap 'kill $server' EXIT
cd "$root/run"
export PATH="$root/stubs/bin:$PATH" MONO_IOMAP=all
if [ -n "$DISPLAY" ]; then
    mono "$root/src/bin/Release/net48/TaltaVik.exe" "$@"
else
    xvfb-run -a mono "$root/src/bin/Release/net48/TaltaVik.exe" "$@"
fi
