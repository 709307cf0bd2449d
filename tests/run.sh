#!/usr/bin/env bash
# The test command: installs what is missing, builds, serves the update-server stand-in on
# 127.0.0.1 and runs the tests under xvfb; its last line is "N passed, N failed".
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
if ! command -v mono > /dev/null || ! command -v xvfb-run > /dev/null; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete xvfb xauth
fi
dotnet build "$root/tests/TaltaVik.Tests.csproj" -c Release -nologo -v q
work=$(mktemp -d)
port=${UPDATES_PORT:-8381}
bash "$root/stubs/updates/make-updates.sh" "$work/updates" "$port"
python3 -m http.server --bind 127.0.0.1 "$port" --directory "$work/updates" > "$work/updates.log" 2>&1 &
server=$!
trap 'kill $server; rm -rf "$work"' EXIT
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
mkdir -p "$work/home"
set +e
UPDATES_URL=http://127.0.0.1:$port PATH="$root/stubs/bin:$PATH" MONO_IOMAP=all HOME="$work/home" xvfb-run -a \
    mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    "$root/tests/bin/Release/net48/TaltaVik.Tests.dll" -parallel none -noappdomain > "$work/out.txt" 2>&1
rc=$?
cat "$work/out.txt"
awk '/Total:/ { gsub(",", ""); for (i = 1; i < NF; i++) { if ($i == "Total:") t = $(i + 1); if ($i == "Errors:") e = $(i + 1);
    if ($i == "Failed:") f = $(i + 1); if ($i == "Skipped:") s = $(i + 1) } }
    END { print t - f - s " passed, " f + e " failed" }' "$work/out.txt"
exit $rc
