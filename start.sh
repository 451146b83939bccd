#!/usr/bin/env bash
# Builds the stand-ins and starts the site on http://127.0.0.1:8080/ : the SQL Server stand-in
# (127.0.0.1:1433), fastcgi-mono-server4 (127.0.0.1:9000) and nginx, in the foreground; Ctrl-C or
# the end of any one stops them all. SHOP_DB chooses the database file (a new file gets the
# schema and start rows from web/App_Data/*.sql).
set -euo pipefail
cd "$(dirname "$0")"
root=$PWD
db=${SHOP_DB:-$root/web/App_Data/shop.db}
run=$(mktemp -d /tmp/shop-run.XXXXXX)

mkdir -p web/bin build
mcs -nologo -target:library -r:System.Web -out:web/bin/WebHtmlEditor.dll stubs/WebHtmlEditor/*.cs
mcs -nologo -r:System.Data -r:Mono.Data.Sqlite -out:build/SqlServer.exe stubs/SqlServer/*.cs

cat > "$run/nginx.conf" <<CONF
daemon off;
master_process off;
pid $run/nginx.pid;
error_log $run/error.log;
events { worker_connections 256; }
http {
  access_log off;
  client_body_temp_path $run/body;
  fastcgi_temp_path $run/fastcgi;
  client_max_body_size 20m;
  server {
    listen 127.0.0.1:8080;
    root $root/web;
    location / {
      fastcgi_pass 127.0.0.1:9000;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_index Default.aspx;
    }
  }
}
CONF

trap 'trap - EXIT INT TERM; kill 0' EXIT INT TERM
mono build/SqlServer.exe "$db" web/App_Data 1433 &
for i in $(seq 100); do (echo > /dev/tcp/127.0.0.1/1433) 2>/dev/null && break; sleep 0.2; done
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$root/web" /socket=tcp:127.0.0.1:9000 &
nginx -e "$run/error.log" -c "$run/nginx.conf" &
wait -n
