#!/usr/bin/env bash
# Installs what the site needs (Debian and NuGet packages), builds it, starts MariaDB and the page on 127.0.0.1
# and prints the page's URL. Everything runs from .run/ in this folder. `bash start.sh stop` stops it all.
set -euo pipefail
cd "$(dirname "$0")"
top=$PWD run=$PWD/.run
sudo=$([ "$(id -u)" = 0 ] || echo sudo)
wait_for() { for _ in $(seq 120); do "$@" >/dev/null 2>&1 && return; sleep 0.5; done; echo "timed out: $*" >&2; exit 1; }
page_is_up() { [ "$(curl -s -o /dev/null -w '%{http_code}' "$url")" = 200 ]; }

for pidfile in "$run"/nginx.pid "$run"/fcgi.pid "$run"/mysql.pid; do
  [ -f "$pidfile" ] || continue
  pid=$(cat "$pidfile"); kill "$pid" 2>/dev/null || true
  while kill -0 "$pid" 2>/dev/null; do sleep 0.2; done
  rm -f "$pidfile"
done
[ "${1:-}" = stop ] && exit 0

if ! (for cmd in curl mono fastcgi-mono-server4 nginx mariadbd; do command -v "$cmd" || exit 1; done) >/dev/null; then
  $sudo apt-get update -qq
  DEBIAN_FRONTEND=noninteractive $sudo apt-get install -y -qq --no-install-recommends curl mono-runtime mono-fastcgi-server4 nginx-light mariadb-server
fi
dotnet build src/MemberInfo.csproj -v q -nologo

mkdir -p "$run/tmp"
new=
if [ ! -d "$run/mysql" ]; then
  mariadb-install-db --no-defaults --user="$(id -un)" --datadir="$run/mysql" --lower-case-table-names=1 >"$run/mysql-install.log"
  new=1
fi
mariadbd --no-defaults --user="$(id -un)" --datadir="$run/mysql" --socket="$run/mysql.sock" --pid-file="$run/mysql.pid" \
  --log-error="$run/mysql.err" --bind-address=127.0.0.1 --port=3306 --skip-name-resolve --lower-case-table-names=1 >/dev/null 2>&1 &
wait_for mariadb-admin --socket="$run/mysql.sock" -uroot ping
if [ -n "$new" ]; then
  mariadb --socket="$run/mysql.sock" -uroot -e "CREATE DATABASE pos; CREATE USER pos@'127.0.0.1' IDENTIFIED BY 'pos'; GRANT ALL ON pos.* TO pos@'127.0.0.1';"
  mariadb --socket="$run/mysql.sock" -uroot pos <src/schema.sql
fi

rm -f "$run/fcgi.sock"
fastcgi-mono-server4 /applications=/:"$top/src" /socket=unix:"$run/fcgi.sock" /logfile="$run/fcgi.log" >>"$run/fcgi.log" 2>&1 &
echo $! >"$run/fcgi.pid"
cat >"$run/nginx.conf" <<CONF
user root;
pid $run/nginx.pid;
error_log $run/nginx.err;
events {}
http {
  access_log off;
  client_body_temp_path $run/tmp; fastcgi_temp_path $run/tmp; proxy_temp_path $run/tmp; uwsgi_temp_path $run/tmp; scgi_temp_path $run/tmp;
  server {
    listen 127.0.0.1:8080;
    root $top/src;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass unix:$run/fcgi.sock;
    }
  }
}
CONF
nginx -p "$run" -c "$run/nginx.conf"
url=http://127.0.0.1:8080/ReportPoints/MemberInfo.aspx
wait_for page_is_up
echo "The page: $url?KeyID=<MemberID>&DisDate=0"
