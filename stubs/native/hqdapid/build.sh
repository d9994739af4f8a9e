#!/usr/bin/env bash
# Builds the stand-in of hqdapid.dll into $1.
set -e
d="$(cd "$(dirname "$0")" && pwd)"
if [ ! "$1/hqdapid.dll" -nt "$d/hqdapid.c" ] || [ ! "$1/hqdapid.dll" -nt "$d/../hft_md/kline.h" ]; then
  gcc -shared -fPIC -O1 -o "$1/hqdapid.dll" "$d/hqdapid.c" -lm
fi
