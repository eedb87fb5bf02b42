#!/usr/bin/env bash
# Builds the library and its tests, starts PostgreSQL (if it isn't running), a fresh test database,
# the SQL Server and iPos stand-ins, runs the tests under Xvfb with mono, and stops what it started.
# Prints "N passed, N failed"; exits non-zero when a test fails.
set -u
cd "$(dirname "$0")/.."
export SQL_PORT=${SQL_PORT:-14330} IPOS_PORT=${IPOS_PORT:-18080} SQL_DB=${SQL_DB:-dokumentlibrary_test}
export BIBLIOTEKA_LOG=${BIBLIOTEKA_LOG:-/tmp/dokumentlibrary-tests.log}
started_pg=0; pids=()
cleanup() {
  for p in "${pids[@]}"; do kill "$p" 2>/dev/null; done
  [ "$started_pg" = 1 ] && pg_ctlcluster 15 main stop
}
trap cleanup EXIT

if ! pg_lsclusters -h | grep -q online; then pg_ctlcluster 15 main start && started_pg=1; fi
su postgres -c "psql -qtc \"select 1 from pg_roles where rolname = '$(id -un)'\"" | grep -q 1 || su postgres -c "createuser -s $(id -un)"
dropdb --if-exists "$SQL_DB" && createdb "$SQL_DB" && psql -q -v ON_ERROR_STOP=1 -d "$SQL_DB" -f db/schema.sql || exit 1

dotnet build -v q -nologo stubs/SqlServer -o /tmp/dl-sqlserver >/dev/null && dotnet build -v q -nologo stubs/iPosServer -o /tmp/dl-ipos >/dev/null \
  && dotnet build -v q -nologo tests >/dev/null || { echo "build failed"; dotnet build -v q -nologo tests | grep -E "error" ; exit 1; }

dotnet /tmp/dl-sqlserver/SqlServer.dll "$SQL_PORT" >/tmp/dl-sqlserver.log 2>&1 & pids+=($!)
dotnet /tmp/dl-ipos/iPosServer.dll "$IPOS_PORT" tests/ipos.json >/tmp/dl-ipos.log 2>&1 & pids+=($!)
for port in "$SQL_PORT" "$IPOS_PORT"; do
  for i in $(seq 50); do (echo > /dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.2; done
done

runner=$(dotnet nuget locals global-packages -l | sed 's/^[^/]*//')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
xvfb-run -a mono "$runner" tests/bin/Debug/net48/DokumentLibrary.Tests.dll -noappdomain -noshadow "$@" | tee /tmp/dl-tests.out
summary=$(grep -E "Total: [0-9]+" /tmp/dl-tests.out | tail -1)
total=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/'); failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
errors=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/'); skipped=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
[ -n "$summary" ] || { echo "0 passed, 1 failed"; exit 1; }
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
[ "$((failed + errors))" = 0 ]
