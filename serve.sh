#!/usr/bin/env bash
# Serves the site on http://127.0.0.1:8080/: builds it (the build lays out build/site), starts what it needs
# (stubs/start.sh), then Mono's FastCGI server on 127.0.0.1:9000 behind nginx. Each part already running is left.
set -eu
cd "$(dirname "$0")"
dotnet build src -v q -nologo
source stubs/start.sh

if ! listening 9000; then
  nohup fastcgi-mono-server4 "/applications=/:$PWD/build/site" /socket=tcp:127.0.0.1:9000 > build/fastcgi.log 2>&1 &
fi
await 9000
if ! listening 8080; then
  cat > build/nginx.conf <<CONF
pid nginx.pid;
error_log nginx-error.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:8080;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
CONF
  nginx -p "$PWD/build/" -c nginx.conf
fi
await 8080
echo "galteno.selnenia.com: http://127.0.0.1:8080/Report.aspx?id=REPORT_ID (WebService.asmx/ServerStatus)"
