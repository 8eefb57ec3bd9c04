#!/usr/bin/env bash
# Starts what the site and the tests need here, in the background: Debian's PostgreSQL with the site's
# database (role and database as web.config names them, schema from App_Data/schema.sql), the SQL Server
# stand-in (stubs/SqlServer) on 127.0.0.1:14330 and the licence server stand-in (stubs/LicenceServer) on
# 127.0.0.1:8090, which web.config's proxy setting points at. Each part already running is left as it is.
set -eu
cd "$(dirname "${BASH_SOURCE[0]}")/.."
mkdir -p build
listening() { (echo > "/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
await() { for i in $(seq 100); do listening "$1" && return 0; sleep 0.3; done; echo "nothing listens on $1" >&2; return 1; }

listening 5432 || pg_ctlcluster "$(ls /etc/postgresql | sort -n | tail -1)" main start
await 5432
sql() { su postgres -c "psql -tAc \"$1\""; }
[ "$(sql "select 1 from pg_roles where rolname='galteno'")" = 1 ] || sql "create role galteno login password 'galteno_pw'"
if [ "$(sql "select 1 from pg_database where datname='galteno'")" != 1 ]; then
  sql "create database galteno owner galteno"
  PGPASSWORD=galteno_pw psql -h 127.0.0.1 -U galteno -d galteno -q -v ON_ERROR_STOP=1 -f src/Customized/Websites/galteno.selnenia.com/App_Data/schema.sql
fi

if ! listening 14330; then
  dotnet build stubs/SqlServer -o build/stubs/SqlServer -v q -nologo
  nohup dotnet build/stubs/SqlServer/SqlServer.dll 14330 > build/sqlserver.log 2>&1 &
fi
await 14330

if ! listening 8090; then
  dotnet build stubs/LicenceServer -o build/stubs/LicenceServer -v q -nologo
  nohup dotnet build/stubs/LicenceServer/LicenceServer.dll 8090 > build/licenceserver.log 2>&1 &
fi
await 8090
