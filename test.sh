#!/usr/bin/env bash
# Builds everything and runs the tests under Mono and Xvfb; installs Mono and Xvfb where they are missing.
# Ends with a line "N passed, N failed" and exits non-zero on a failure.
set -euo pipefail
cd "$(dirname "$0")"
missing=""
command -v mono >/dev/null || missing="$missing mono-complete"
command -v xvfb-run >/dev/null || missing="$missing xvfb"
if [ -n "$missing" ]; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi
dotnet build dTRANS_T07.sln -nologo -v q -clp:ErrorsOnly
export MONO_IOMAP=all ZENBEFEN_BASE="$PWD/build/zb"
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
mkdir -p build
rm -f build/test-results.xml
status=0
# The runner runs beside the tests in their own application domain: under Mono, unloading a separate test domain
# at the end can hang on the aborted timer thread.
runner="$packages/xunit.runner.console/2.9.3/tools/net48"
cp "$runner"/xunit.console.exe "$runner"/xunit.console.exe.config "$runner"/xunit.runner.*.dll tests/bin/Debug/
xvfb-run -a mono tests/bin/Debug/xunit.console.exe \
    tests/bin/Debug/dTRANS_T07.Tests.dll -noshadow -appdomains denied -xml build/test-results.xml "$@" || status=$?
total=$(grep -o '<assembly [^>]*' build/test-results.xml | grep -o ' passed="[0-9]*"' | grep -o '[0-9]*' || echo 0)
failed=$(grep -o '<assembly [^>]*' build/test-results.xml | grep -o ' failed="[0-9]*"' | grep -o '[0-9]*' || echo 0)
echo "${total:-0} passed, ${failed:-0} failed"
exit $status
