#!/bin/bash
# Stops what host/start.sh started.
cd "$(dirname "$0")/.."
RUN=/tmp/scrap_web
nginx -p $PWD/host/ -c nginx.conf -s stop 2>/dev/null
for name in fastcgi smtp sqlserver; do
    [ -f $RUN/$name.pid ] && kill $(cat $RUN/$name.pid) 2>/dev/null && rm -f $RUN/$name.pid
done
if [ -f $RUN/postgresql.started ]; then
    pg_ctlcluster 15 main stop && rm -f $RUN/postgresql.started
fi
exit 0
