#!/usr/bin/env bash
# Builds the solution and runs all the tests, with the servers they need on 127.0.0.1:
# HTTP (18080) and FTP (18021) serving tests/data, and the sounding server stand-in (18082).
set -eu
cd "$(dirname "$0")/.."
python3 -m http.server 18080 --bind 127.0.0.1 --directory tests/data >/dev/null 2>&1 &
http=$!
/usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p 18021 -d tests/data >/dev/null 2>&1 &
ftp=$!
python3 stubs/uwyo_sounding_server.py 18082 >/dev/null 2>&1 &
sounding=$!
# A new home for the saved settings and the logs, so that every run starts as a first start.
state=$(mktemp -d)
trap 'kill $http $ftp $sounding; rm -rf "$state"' EXIT
dotnet build BalloonTools.slnx -c Release
XDG_DATA_HOME=$state XDG_CONFIG_HOME=$state xvfb-run -a dotnet test BalloonTools.slnx -c Release --no-build
