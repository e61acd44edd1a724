#!/usr/bin/env bash
# Lays out the stand-ins as an installed system would on this machine (see stubs/SipTools/Setup.cs):
#   stubs/setup.sh [folder]     (default: /tmp/dvpa-stubs)
set -euo pipefail
cd "$(dirname "$0")/.."
target="${1:-/tmp/dvpa-stubs}"
dotnet build -v q -nologo stubs/SipTools/SipTools.csproj >/dev/null
dotnet build -v q -nologo src/DVProjectAssistant.csproj >/dev/null
mono stubs/SipTools/bin/Debug/net48/SipTools.exe setup "$target" \
  "$PWD/src/bin/Debug/net48/DVProjectAssistant.exe" "$PWD/src/bin/Debug/net48/DeveloperTool.dll"
