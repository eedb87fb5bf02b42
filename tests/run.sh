#!/usr/bin/env bash
# Builds the library and its tests, starts PostgreSQL, a fresh test database, the SQL Server and
# iPos stand-ins, runs the tests under Xvfb with mono, and stops what it started.
# Prints "N passed, N failed"; exits non-zero when a test fails.
set -u
cd "$(dirname "$0")/.."
export SQL_PORT=${SQL_PORT:-14330} IPOS_PORT=${IPOS_PORT:-18080} SQL_DB=${SQL_DB:-dokumentlibrary_test}
export BIBLIOTEKA_LOG=${BIBLIOTEKA_LOG:-/tmp/dokumentlibrary-tests.log}
. stubs/start.sh
trap stop_all EXIT
start_all || { echo "0 passed, 1 failed"; exit 1; }
dotnet build -v q -nologo stubs/iPosServer -o /tmp/dl-ipos >/dev/null && dotnet build -v q -nologo tests | grep -E " error |rror\(s\)" | sort -u
dotnet /tmp/dl-ipos/iPosServer.dll "$IPOS_PORT" tests/ipos.json >/tmp/dl-ipos.log 2>&1 & pids+=($!)
wait_port "$IPOS_PORT"

runner=$(dotnet nuget locals global-packages -l | sed 's/^[^/]*//')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
xvfb-run -a mono "$runner" tests/bin/Debug/net48/DokumentLibrary.Tests.dll -noappdomain -noshadow "$@" | tee /tmp/dl-tests.out
summary=$(grep -E "Total: [0-9]+" /tmp/dl-tests.out | tail -1)
[ -n "$summary" ] || { echo "0 passed, 1 failed"; exit 1; }
n() { echo "$summary" | sed -E "s/.*$1: ([0-9]+).*/\1/"; }
echo "$(($(n Total) - $(n Failed) - $(n Skipped))) passed, $(($(n Failed) + $(n Errors))) failed"
[ "$(($(n Failed) + $(n Errors)))" = 0 ]
