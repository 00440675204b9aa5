#!/usr/bin/env bash
# Starts a program of this repository against the local stand-in server (stubs/LocalServer), not the
# real services: the server runs on 127.0.0.1:$PORT (default 18080) with the given server arguments,
# the program's exe.config gets LinkSubmitUrl and UpdateUrl pointing at it, and the program runs under
# Mono (under xvfb-run when no display is set). The server stops when the program exits.
# usage: stubs/start-local.sh path/to/Program.exe [LocalServer arguments...]
set -euo pipefail
exe=$(readlink -f "$1")
shift
here=$(cd "$(dirname "$0")" && pwd)
port=${PORT:-18080}
if (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then
  echo "port $port is in use: set PORT to a free port" >&2
  exit 1
fi
mono "$here/LocalServer/bin/Debug/net48/LocalServer.exe" --port "$port" "$@" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
# wait until the server listens (it exits at once on bad arguments)
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do
  kill -0 $server 2>/dev/null || exit 1
  sleep 0.2
done
python3 - "$exe.config" "http://127.0.0.1:$port" <<'PY'
import os, sys, xml.etree.ElementTree as ET
path, base = sys.argv[1], sys.argv[2]
root = ET.parse(path).getroot() if os.path.exists(path) else ET.Element("configuration")
settings = root.find("appSettings")
if settings is None:
    settings = ET.SubElement(root, "appSettings")
for key, value in (("LinkSubmitUrl", base + "/urls"), ("UpdateUrl", base + "/checkupdate.php")):
    for old in settings.findall(f"add[@key='{key}']"):
        settings.remove(old)
    ET.SubElement(settings, "add", key=key, value=value)
ET.ElementTree(root).write(path, encoding="utf-8", xml_declaration=True)
PY
export MONO_IOMAP=all
cd "$(dirname "$exe")"
if [ -n "${DISPLAY:-}" ]; then mono "$exe"; else xvfb-run -a mono "$exe"; fi
