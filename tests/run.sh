#!/bin/bash
# Starts the site with all it needs (host/start.sh), runs the tests against it over HTTP,
# then stops what was started.
cd "$(dirname "$0")/.."
bash host/start.sh || { bash host/stop.sh; exit 1; }
dotnet test tests/SCRAP_WEB.Tests.csproj --logger "console;verbosity=normal"
rc=$?
bash host/stop.sh
exit $rc
