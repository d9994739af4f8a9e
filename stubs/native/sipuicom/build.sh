#!/usr/bin/env bash
# Builds the stand-ins of sipuicom.dll and sipui2.dll into "$1" (skipped when newer than the source).
set -e
d="$(cd "$(dirname "$0")" && pwd)"
for n in sipuicom sipui2; do
  [ "$1/$n.dll" -nt "$d/$n.c" ] || gcc -shared -fPIC -O1 -o "$1/$n.dll" "$d/$n.c"
done
