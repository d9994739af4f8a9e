#!/usr/bin/env bash
# Builds the stand-in of hft_md.dll into $1, with libkdc.dll (the stand-in of the library that hft_md.dll
# is loaded with: MdApi's LibraryWrapper only needs it to load; it holds nothing).
set -e
d="$(cd "$(dirname "$0")" && pwd)"
if [ ! "$1/hft_md.dll" -nt "$d/hft_md.c" ] || [ ! "$1/hft_md.dll" -nt "$d/kline.h" ]; then
  gcc -shared -fPIC -O1 -o "$1/hft_md.dll" "$d/hft_md.c" -lm
fi
[ -f "$1/libkdc.dll" ] || echo '/* stand-in of libkdc.dll: empty */' | gcc -shared -fPIC -O1 -x c -o "$1/libkdc.dll" -
