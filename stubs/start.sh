# Sourced by tests/run.sh and example/run.sh. start_all starts PostgreSQL (if it isn't running),
# makes a fresh database $SQL_DB from db/schema.sql and starts the SQL Server stand-in on
# 127.0.0.1:$SQL_PORT; stop_all stops what start_all started.
started_pg=0; pids=()

stop_all() {
  for p in "${pids[@]}"; do kill "$p" 2>/dev/null; done
  [ "$started_pg" = 1 ] && pg_ctlcluster 15 main stop
}

wait_port() {
  for i in $(seq 50); do (echo > "/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0; sleep 0.2; done
  return 1
}

start_all() {
  if ! pg_lsclusters -h | grep -q online; then pg_ctlcluster 15 main start && started_pg=1; fi
  su postgres -c "psql -qtc \"select 1 from pg_roles where rolname = '$(id -un)'\"" | grep -q 1 || su postgres -c "createuser -s $(id -un)"
  dropdb --if-exists "$SQL_DB" 2>/dev/null && createdb "$SQL_DB" && psql -q -v ON_ERROR_STOP=1 -d "$SQL_DB" -f db/schema.sql || return 1
  dotnet build -v q -nologo stubs/SqlServer -o /tmp/dl-sqlserver >/dev/null || return 1
  dotnet /tmp/dl-sqlserver/SqlServer.dll "$SQL_PORT" >/tmp/dl-sqlserver.log 2>&1 & pids+=($!)
  wait_port "$SQL_PORT"
}
