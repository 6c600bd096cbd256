#!/usr/bin/env bash
# Serves the built site ($SITE, default build/site) on http://127.0.0.1:$PORT/ (default 8080) through
# fastcgi-mono-server4 behind nginx, until stopped. The database is created with its seed at first start.
set -euo pipefail
cd "$(dirname "$0")"
port=${PORT:-8080}
site=$(realpath "${SITE:-build/site}")
run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
user root;
daemon off;
pid $run/nginx.pid;
error_log stderr;
events {}
http {
  include /etc/nginx/mime.types;
  access_log off;
  client_max_body_size 20m;
  client_body_temp_path $run/body;
  fastcgi_temp_path $run/fastcgi;
  server {
    listen 127.0.0.1:$port;
    root $site;
    index Default.aspx;
    location ~ ^/(App_Data|App_GlobalResources|bin|Setup)/|\.(config|Master|ascx|asax|resx)$ { deny all; }
    location ~ \.(aspx|axd)$ {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass unix:$run/mono.sock;
    }
  }
}
CONF
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$site" /socket=unix:"$run/mono.sock" &
trap 'kill $! 2>/dev/null; rm -rf "$run"' EXIT
nginx -c "$run/nginx.conf"
