#!/usr/bin/env bash
# Starts WEBTID-Install on the stand-in Windows host (stubs/host.sh), inside Xvfb when no DISPLAY
# is set. Arguments go to the program, e.g. ./start.sh DEBUG  or  ./start.sh UPDATE~SITE?WEBTID
set -euo pipefail
cd "$(dirname "$0")"
exec stubs/host.sh bash -c '
  dotnet build src/Webtid_Install.csproj -nologo -v q >&2
  if [ -z "${DISPLAY:-}" ]; then set -- xvfb-run -a -s "-screen 0 1920x1080x24" "$@"; fi
  exec "$@"' _ mono src/bin/Debug/net48/WEBTID_Install.exe "$@"
