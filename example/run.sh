#!/usr/bin/env bash
# Starts PostgreSQL, a fresh database and the SQL Server stand-in, runs the example host with the
# given arguments (default: the Unifactor files of example/unifactor) and stops what it started.
# Usage: bash example/run.sh [kind type [folder [parms]]]
set -u
cd "$(dirname "$0")/.."
export SQL_PORT=${SQL_PORT:-14330} SQL_DB=${SQL_DB:-dokumentlibrary}
. stubs/start.sh
trap stop_all EXIT
start_all || exit 1
dotnet build -v q -nologo example | grep -E " error " | sort -u
[ $# -gt 0 ] || set -- 3 12 "$PWD/example/unifactor"
xvfb-run -a mono example/bin/Debug/net48/Example.exe "127.0.0.1,$SQL_PORT" "$SQL_DB" sa haslo "$@"
