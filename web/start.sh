#!/usr/bin/env bash
# Builds the library, lays out the site in web/site (bin/, Web.config, Global.asax and a storage
# folder of sample documents) and serves it with fastcgi-mono-server4 behind nginx on
# 127.0.0.1:$PORT (default 8080) until stopped. Logs and nginx's files go to web/run.
set -euo pipefail
cd "$(dirname "$0")"
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
site=$PWD/site
run=$PWD/run
rm -rf "$site" "$run"
mkdir -p "$site/storage" "$run/tmp"

dotnet build ../src/Groupdocs.Comparison.csproj -c Release -o "$site/bin" -nologo -v q
sed "s|@STORAGE@|$site/storage|" Web.config > "$site/Web.config"
cp Global.asax "$site/"
printf 'The quick brown fox jumps over the lazy dog.\n' > "$site/storage/source.txt"
printf 'The quick red fox jumps over the dog.\n' > "$site/storage/target.txt"
printf '<html><body><p>One two three.</p></body></html>\n' > "$site/storage/source.html"
printf '<html><body><p>One 2 three four.</p></body></html>\n' > "$site/storage/target.html"
sed -e "s|@PORT@|$PORT|" -e "s|@FCGI@|$FCGI_PORT|" -e "s|@SITE@|$site|" nginx.conf > "$run/nginx.conf"

fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:"$FCGI_PORT" \
    /logfile="$run/fastcgi.log" /loglevels=Standard > "$run/fastcgi.out" 2>&1 &
fcgi=$!
nginx -p "$run" -c "$run/nginx.conf" -e "$run/error.log" -g 'daemon off;' &
ngx=$!
trap 'kill $fcgi $ngx 2>/dev/null' EXIT INT TERM
echo "Serving http://127.0.0.1:$PORT/ (stop with Ctrl-C)"
wait -n
