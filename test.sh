#!/usr/bin/env bash
# Starts PostgreSQL, builds the solution, starts the SQL Server stand-in (stubs/SqlServerStandIn)
# on a fresh database made from the schema files, runs the tests under Xvfb, stops the stand-in,
# and exits with the tests' status. STANDIN_PORT and STANDIN_DB pick the port and database.
set -euo pipefail
cd "$(dirname "$0")"
port=${STANDIN_PORT:-14330}
db=${STANDIN_DB:-Security}

# PostgreSQL, the Debian way: make a cluster where the machine has none, start it.
if [ -z "$(pg_lsclusters -h)" ]; then
  pg_createcluster "$(ls /usr/lib/postgresql | sort -n | tail -1)" main
fi
read -r pgver pgname pgport _ _ pgdata _ < <(pg_lsclusters -h | head -1)
# A server killed with the machine's last session leaves its pid and lock files, and its pid may
# live on in another process, which fools the status check; it may also still be exiting. Until
# the server answers, clear those files and start it.
for _ in 1 2 3 4 5; do
  pg_isready -q -p "$pgport" && break
  rm -f "$pgdata/postmaster.pid" "/var/run/postgresql/.s.PGSQL.$pgport.lock"
  pg_ctlcluster "$pgver" "$pgname" start || sleep 2
done
su postgres -c "psql -p $pgport -qc \"ALTER ROLE postgres PASSWORD 'postgres'\"" >/dev/null
export STANDIN_PG="Host=127.0.0.1;Port=$pgport;Username=postgres;Password=postgres"

dotnet build Security.sln
dotnet build stubs/SqlServerStandIn -o stubs/SqlServerStandIn/bin/out

log=$(mktemp)
dotnet stubs/SqlServerStandIn/bin/out/SqlServerStandIn.dll --port "$port" --database "$db" \
  003_SYVIZAPermission/sql/schema.sql 002_NodeTree/sql/schema.sql >"$log" 2>&1 &
standin=$!
trap 'kill $standin 2>/dev/null || true' EXIT
for _ in $(seq 1 120); do
  grep -q listening "$log" && break
  kill -0 $standin 2>/dev/null || { cat "$log"; exit 1; }
  sleep 0.5
done
grep -q listening "$log" || { cat "$log"; exit 1; }

export SECURITY_CONNECTION="Data Source=127.0.0.1,$port;Initial Catalog=$db;User ID=sa;Password=x"
status=0
# Mono's WinForms opens and closes a first display connection; Xvfb resets when its last client
# leaves and can drop a connection made during the reset, so it runs with -noreset.
xvfb-run -a -s -noreset dotnet test Security.sln --no-build || status=$?
exit $status
