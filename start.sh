#!/usr/bin/env bash
# Starts the FDT frame stand-in, which loads the DTM through the CoDIA application server
# (config/ApplicationServerConf.xml). Builds first where the program is missing or older than the
# sources. Needs an X display (DISPLAY); installs Mono where it is missing.
set -euo pipefail
cd "$(dirname "$0")"
command -v mono >/dev/null || { apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete >/dev/null; }
exe=stubs/FdtFrame/bin/Debug/FdtFrame.exe
if [ ! -f "$exe" ] || [ -n "$(find . -path ./build -prune -o \( -name '*.cs' -o -name '*.csproj' -o -name '*.xml' \) -newer "$exe" -not -path '*/obj/*' -not -path '*/bin/*' -print -quit)" ]; then
    dotnet build dTRANS_T07.sln -nologo -v q -clp:ErrorsOnly
fi
export MONO_IOMAP=all ZENBEFEN_BASE="$PWD/build/zb"
exec mono "$exe" "$@"
