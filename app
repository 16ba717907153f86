#!/usr/bin/env bash
# ./app test: installs what is missing, builds, runs the tests.
# ./app start: installs what is missing, builds, makes the database if it does not exist yet and serves
# the page on 127.0.0.1:$UID02127A_PORT (8080 unless set) with fastcgi-mono-server4
# (on 127.0.0.1:$UID02127A_FASTCGI_PORT, 9000 unless set) behind nginx.
set -euo pipefail
cd "$(dirname "$0")"
need="mono-devel libmono-system-web4.0-cil libmono-sqlite4.0-cil"
[ "${1:-}" = start ] && need="$need mono-fastcgi-server4 nginx-light sqlite3"
if ! dpkg -s $need >/dev/null 2>&1; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q $need
fi
case "${1:-}" in
test)
    dotnet build -nologo -v q tests/Tests.csproj
    mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/Tests.dll
    ;;
start)
    dotnet build -nologo -v q src/UID02127A.csproj
    web=$PWD/web run=$PWD/web/App_Data/run port=${UID02127A_PORT:-8080} fastcgi=${UID02127A_FASTCGI_PORT:-9000}
    [ -f "$web/App_Data/UID02127A.db" ] || sqlite3 "$web/App_Data/UID02127A.db" < src/UID02127A.sql
    mkdir -p "$run"
    cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log $run/access.log;
    server {
        listen 127.0.0.1:$port;
        root $web;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$fastcgi;
        }
    }
}
CONF
    fastcgi-mono-server4 /applications=/:"$web" /socket=tcp:127.0.0.1:$fastcgi > "$run/fastcgi.log" 2>&1 &
    trap 'kill $(jobs -p) 2>/dev/null' EXIT
    nginx -c "$run/nginx.conf" -p "$run" &
    echo "UID02127A: http://127.0.0.1:$port/User/UserPanel/UID02127A/index.aspx?ZZLiveBlock=NAME"
    wait
    ;;
*)
    echo "usage: ./app test|start" >&2
    exit 2
    ;;
esac
