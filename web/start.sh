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
sed -e "s|@STORAGE@|$site/storage|" -e "s|@CACHE@|$site/cache|" Web.config > "$site/Web.config"
cp Global.asax "$site/"
printf 'The quick brown fox jumps over the lazy dog.\n' > "$site/storage/source.txt"
printf 'The quick red fox jumps over the dog.\n' > "$site/storage/target.txt"
printf '<html><body><p>One two three.</p></body></html>\n' > "$site/storage/source.html"
printf '<html><body><p>One 2 three four.</p></body></html>\n' > "$site/storage/target.html"
# Viewer samples: a DOCX of 160 lines (4 pages) and a PDF of 4 pages, the second landscape.
python3 - "$site/storage" <<'PY'
import sys, zipfile
d = sys.argv[1]
W = 'xmlns="http://schemas.openxmlformats.org/'
body = ''.join('<w:p><w:r><w:t>Line %d of the sample.</w:t></w:r></w:p>' % k for k in range(1, 161))
with zipfile.ZipFile(d + '/sample.docx', 'w') as z:
    z.writestr('[Content_Types].xml', '<Types %spackage/2006/content-types"><Default Extension="rels" ContentType="application/vnd.openxmlformats-package.relationships+xml"/><Default Extension="xml" ContentType="application/xml"/><Override PartName="/word/document.xml" ContentType="application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml"/></Types>' % W)
    z.writestr('_rels/.rels', '<Relationships %spackage/2006/relationships"><Relationship Id="r1" Type="http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument" Target="word/document.xml"/></Relationships>' % W)
    z.writestr('word/document.xml', '<w:document xmlns:w="http://schemas.openxmlformats.org/wordprocessingml/2006/main"><w:body>%s</w:body></w:document>' % body)
o = ['<</Type/Catalog/Pages 2 0 R>>', '<</Type/Pages/Kids[%s]/Count 4>>' % ' '.join('%d 0 R' % (4 + 2 * i) for i in range(4)), '<</Type/Font/Subtype/Type1/BaseFont/Helvetica>>']
for i in range(4):
    s = 'BT /F1 24 Tf 72 500 Td (Sample PDF page %d) Tj ET' % (i + 1)
    o += ['<</Type/Page/Parent 2 0 R/MediaBox[0 0 %s]/Resources<</Font<</F1 3 0 R>>>>/Contents %d 0 R>>' % ('792 612' if i == 1 else '612 792', 5 + 2 * i), '<</Length %d>>stream\n%s\nendstream' % (len(s), s)]
pdf, at = '%PDF-1.4\n', []
for k, x in enumerate(o):
    at.append(len(pdf))
    pdf += '%d 0 obj\n%s\nendobj\n' % (k + 1, x)
xref = 'xref\n0 %d\n0000000000 65535 f \n' % (len(o) + 1) + ''.join('%010d 00000 n \n' % a for a in at)
open(d + '/sample.pdf', 'w').write(pdf + xref + 'trailer\n<</Size %d/Root 1 0 R>>\nstartxref\n%d\n%%%%EOF\n' % (len(o) + 1, len(pdf)))
PY
sed -e "s|@PORT@|$PORT|" -e "s|@FCGI@|$FCGI_PORT|" -e "s|@SITE@|$site|" nginx.conf > "$run/nginx.conf"

fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:"$FCGI_PORT" \
    /logfile="$run/fastcgi.log" /loglevels=Standard > "$run/fastcgi.out" 2>&1 &
fcgi=$!
nginx -p "$run" -c "$run/nginx.conf" -e "$run/error.log" -g 'daemon off;' &
ngx=$!
trap 'kill $fcgi $ngx 2>/dev/null' EXIT INT TERM
echo "Serving http://127.0.0.1:$PORT/ (stop with Ctrl-C)"
wait -n
