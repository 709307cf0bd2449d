#!/usr/bin/env bash
# Update-server stand-in: builds the folder that `python3 -m http.server --bind 127.0.0.1 PORT`
# serves in place of the real update server, from the plain sources beside this script, and a
# TaltaVik.xml whose profiles point at http://127.0.0.1:PORT.   Usage: make-updates.sh FOLDER PORT
set -e
here=$(cd "$(dirname "$0")" && pwd)
out=${1:?folder}
port=${2:?port}
mkdir -p "$out"
out=$(cd "$out" && pwd)
work=$(mktemp -d)
trap 'rm -rf "$work"' EXIT
mkdir -p "$work/pbs" "$work/aps" "$work/script"
mcs -nologo -out:"$work/pbs/PBS.exe" "$here/StandIn.cs"
mcs -nologo -out:"$work/aps/obtavel.APS.Host.WS.exe" "$here/StandIn.cs"
cp "$here/ixmerix_create_script.sql" "$work/script/"
mcs -nologo -out:"$out/SQLEXPR_x64_ENU.exe" -resource:"$here/../sqlserver/tds_server.py",tds_server.py "$here/SqlSetup.cs"
rm -f "$out"/*.zip
(cd "$work/pbs" && python3 -m zipfile -c "$out/pbssetup.zip" PBS.exe)
(cd "$work/aps" && python3 -m zipfile -c "$out/APS_1.19.2.1.zip" obtavel.APS.Host.WS.exe)
(cd "$work/script" && python3 -m zipfile -c "$out/ixmerix_create_script.zip" ixmerix_create_script.sql)

profile() {
    cat <<XML
  <$1>
    <version>$2</version>
    <file>$3</file>
    <url>http://127.0.0.1:$port</url>
    <script_file>ixmerix_create_script.zip</script_file>
    <script_url>http://127.0.0.1:$port</script_url>
    <sql_file>SQLEXPR_x64_ENU.exe</sql_file>
    <sql_url>http://127.0.0.1:$port</sql_url>
    <aps_file>APS_1.19.2.1.zip</aps_file>
    <aps_url>http://127.0.0.1:$port</aps_url>
  </$1>
XML
}
# The beta profile names a package that is not published here.
{ echo "<data>"; profile default 1.19.2 pbssetup.zip; profile beta 1.20-beta beta_pbssetup.zip; echo "</data>"; } > "$out/TaltaVik.xml"
