#!/usr/bin/env bash
# Lays out the example site for the web part (built by `dotnet build`) and serves it with
# mono-fastcgi-server4 behind nginx on 127.0.0.1:$PORT. `run.sh stop` stops both.
set -eu
here=$(cd "$(dirname "$0")" && pwd)
PORT=${PORT:-8080}
SITE=${SITE:-/tmp/SharePointSilverlightHosting-site}

for pid in "$SITE"/*.pid; do
    [ -f "$pid" ] && kill "$(cat "$pid")" 2>/dev/null || true
    rm -f "$pid"
done
[ "${1:-}" = stop ] && exit 0

mkdir -p "$SITE/bin" "$SITE/_layouts"
cp "$here/Default.aspx" "$here/web.config" "$SITE/"
cp "$here"/../src/bin/Debug/net48/*.dll "$SITE/bin/"
cp -r "$here"/../src/_layouts/. "$SITE/_layouts/"

cat > "$SITE/nginx.conf" <<CONF
pid $SITE/nginx.pid;
error_log $SITE/nginx-error.log;
events {}
http {
    access_log off;
    client_body_temp_path $SITE/nginx-body;
    server {
        listen 127.0.0.1:$PORT;
        location / {
            fastcgi_pass 127.0.0.1:$((PORT + 1));
            fastcgi_index Default.aspx;
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
        }
    }
}
CONF

# The web part's trace lines land in server.log.
fastcgi-mono-server4 --applications=/:"$SITE" --socket=tcp:127.0.0.1:$((PORT + 1)) > "$SITE/server.log" 2>&1 &
echo $! > "$SITE/fastcgi.pid"
nginx -c "$SITE/nginx.conf" -e "$SITE/nginx-error.log"
echo "Serving http://127.0.0.1:$PORT/Default.aspx (edit mode: ?edit=1); log: $SITE/server.log"
