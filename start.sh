#!/usr/bin/env bash
# Builds the site and serves it on 127.0.0.1:${PORT:-8080}: nginx in front of fastcgi-mono-server4 (on PORT+1).
set -e
cd "$(dirname "$0")"
root=$(pwd)
port=${PORT:-8080}
dotnet build Security.csproj -nologo -v q
mkdir -p obj
cat > obj/nginx.conf <<CONF
daemon off;
pid $root/obj/nginx.pid;
error_log stderr;
events {}
http {
  access_log off;
  server {
    listen 127.0.0.1:$port;
    root $root;
    index default.aspx Default.aspx;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:$((port + 1));
    }
  }
}
CONF
trap 'kill $(jobs -p) 2>/dev/null' EXIT
trap 'exit 143' INT TERM
MONO_IOMAP=all fastcgi-mono-server4 --applications=/:"$root" --socket=tcp:127.0.0.1:$((port + 1)) &
nginx -p "$root/obj" -c "$root/obj/nginx.conf" &
wait -n
