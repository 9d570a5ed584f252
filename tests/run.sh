#!/usr/bin/env bash
# Builds WEBTID-Install and its tests, then runs them with xunit's console runner under Mono
# (inside Xvfb when no DISPLAY is set). Run it inside stubs/host.sh; extra arguments go to xunit.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/Webtid_Install.Tests.csproj -c Release -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
run=(mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
     tests/bin/Release/net48/Webtid_Install.Tests.dll -parallel none -noappdomain "$@")
if [ -z "${DISPLAY:-}" ]; then
  xvfb-run -a -s "-screen 0 1920x1080x24" "${run[@]}"
else
  "${run[@]}"
fi
