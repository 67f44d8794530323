#!/bin/bash
# Starts SCRAP_WEB with all it needs: PostgreSQL, the SQL Server stand-in (stubs/SqlServer,
# loading db/ into a fresh database), the SMTP server (aiosmtpd, each mail a file under
# /tmp/scrap_web/mail), fastcgi-mono-server4 and nginx. Prints the site's URL.
set -e
cd "$(dirname "$0")/.."
ROOT=$PWD
RUN=/tmp/scrap_web
mkdir -p $RUN && rm -rf $RUN/mail
if ! pg_lsclusters -h | grep -q ' online'; then
    pg_ctlcluster 15 main start
    touch $RUN/postgresql.started
fi
su postgres -c "psql -tAc \"select 1 from pg_roles where rolname='root'\"" | grep -q 1 || su postgres -c "createuser -s root"
dotnet build -nologo -v q src/SCRAP_WEB.csproj
dotnet build -nologo -v q stubs/SqlServer/SqlServer.csproj
nohup dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll 11433 db \
    "Host=/var/run/postgresql;Username=root;Database=postgres" scrap > $RUN/sqlserver.log 2>&1 &
echo $! > $RUN/sqlserver.pid
nohup /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox $RUN/mail > $RUN/smtp.log 2>&1 &
echo $! > $RUN/smtp.pid
(cd src; MONO_IOMAP=all nohup mono /usr/lib/mono/4.5/fastcgi-mono-server4.exe /applications=/:$ROOT/src /socket=tcp:127.0.0.1:9000 > $RUN/fastcgi.log 2>&1 & echo $! > $RUN/fastcgi.pid)
nginx -p $ROOT/host/ -c nginx.conf
for i in $(seq 60); do
    grep -q listening $RUN/sqlserver.log && curl -sf -o /dev/null http://127.0.0.1:8080/Setup.aspx && break
    sleep 2
done
grep -q listening $RUN/sqlserver.log || { cat $RUN/sqlserver.log; exit 1; }
echo "SCRAP_WEB: http://127.0.0.1:8080/Setup.aspx"
