#!/usr/bin/env bash
# Installs what is missing, builds everything and runs all the tests; ends with "N passed, N failed".
set -u
cd "$(dirname "$0")"
. ./services.sh
dotnet build Backend.sln -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }
# 008's tests: a database at version 3.12 and the update folder served by nginx
su postgres -c "dropdb --if-exists --force backend_update_tests"
backend_database backend_update_tests
PGPASSWORD=postgres psql -q -h 127.0.0.1 -U postgres -d backend_update_tests \
  -c "INSERT INTO corVersao (Revisao, Versao) VALUES ('12', '3')"
export UPDATE_TEST_DB="$BACKEND_PG;Database=backend_update_tests"

# 007's tests: their own database, and the web app on 8081 for the tests through the web host
su postgres -c "dropdb --if-exists --force backend_web_tests"
export SIGE3_TEST_DB="$BACKEND_PG;Database=backend_web_tests"
SIGE3_DB=backend_web_tests SIGE3_PORT=8081 SIGE3_FCGI_PORT=9001 bash start-sige3.sh >/dev/null
export SIGE3_URL=http://127.0.0.1:8081
# 005 on 8083 with a database of its own, for the forward between the two apps
su postgres -c "dropdb --if-exists --force backend_carregamento_tests"
CARREGAMENTO_DB=backend_carregamento_tests CARREGAMENTO_PORT=8083 CARREGAMENTO_FCGI_PORT=9003 bash start-carregamento.sh >/dev/null
export CARREGAMENTO_URL=http://127.0.0.1:8083 CARREGAMENTO_TEST_DB="$BACKEND_PG;Database=backend_carregamento_tests"

passed=0; failed=0
results=$(mktemp -d)
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/Tests/bin/Debug/net48/Backend.Tests.dll -noappdomain -xml "$results/net48.xml"
# 006 runs on .NET (net10.0) against the MDB board stand-in
MDB_BOARD="$PWD/stubs/MDBBoard/mdbboard.py" dotnet test tests/MDBinterfaceTests --no-build \
  --logger "trx;LogFileName=$results/mdb.trx"
if [ -f "$results/mdb.trx" ]; then
  c=$(grep -o '<Counters [^>]*' "$results/mdb.trx")
  p=$(echo "$c" | grep -o ' passed="[0-9]*"' | grep -o '[0-9]*'); passed=$((passed + ${p:-0}))
  x=$(echo "$c" | grep -o ' failed="[0-9]*"' | grep -o '[0-9]*'); failed=$((failed + ${x:-0}))
  echo "MDBinterfaceTests: ${p:-0} passed, ${x:-0} failed"
else
  failed=$((failed + 1))
fi
for f in "$results/net48.xml"; do
  [ -f "$f" ] || { echo "no results from $f"; failed=$((failed + 1)); continue; }
  p=$(grep -o 'passed="[0-9]*"' "$f" | head -1 | grep -o '[0-9]*'); passed=$((passed + ${p:-0}))
  x=$(grep -o 'failed="[0-9]*"' "$f" | head -1 | grep -o '[0-9]*'); failed=$((failed + ${x:-0}))
  e=$(grep -o 'errors="[0-9]*"' "$f" | head -1 | grep -o '[0-9]*'); failed=$((failed + ${e:-0}))
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
