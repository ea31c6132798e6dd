#!/usr/bin/env bash
# Stand-in for the update server: writes a signed feed into stubs/feed/out/ for the updater to read.
# Usage: make-feed.sh ZIP VERSION [ZIP VERSION ...]
# Each zip is copied beside appcast.xml and signed, and so is the feed (appcast.xml.signature),
# with the test key test-key.pem, whose public half is the program's NetSparkle_Ed25519.pub.
# Serve it with: cd stubs/feed/out && python3 -m http.server 8080 --bind 127.0.0.1
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
out="$here/out"
if [ $# -lt 2 ] || [ $(($# % 2)) -ne 0 ]; then
  echo "usage: $0 ZIP VERSION [ZIP VERSION ...]" >&2
  exit 2
fi
sign() { openssl pkeyutl -sign -rawin -inkey "$here/test-key.pem" -in "$1" | base64 -w0; }
mkdir -p "$out"
items=""
while [ $# -gt 0 ]; do
  name=$(basename "$1")
  cp "$1" "$out/$name"
  items+="    <item>
      <title>Version $2</title>
      <enclosure url=\"http://localhost:8080/$name\" sparkle:version=\"$2\" sparkle:signature=\"$(sign "$out/$name")\" type=\"application/octet-stream\" />
    </item>
"
  shift 2
done
cat > "$out/appcast.xml" <<XML
<?xml version="1.0" encoding="utf-8"?>
<rss version="2.0" xmlns:sparkle="http://www.andymatuschak.org/xml-namespaces/sparkle">
  <channel>
    <title>Updates</title>
$items  </channel>
</rss>
XML
sign "$out/appcast.xml" > "$out/appcast.xml.signature"
echo "wrote $out/appcast.xml"
