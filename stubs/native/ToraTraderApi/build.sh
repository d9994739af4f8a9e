#!/usr/bin/env bash
# Builds the stand-in of ToraTraderApi.dll (ToraTraderApi.c) into $1/libToraTraderApi.so (stubs/build.sh passes $1).
set -e
here="$(cd "$(dirname "$0")" && pwd)"
out="${1:-$here/../../bin}"
mkdir -p "$out"
if [ ! "$out/libToraTraderApi.so" -nt "$here/ToraTraderApi.c" ]; then
  gcc -shared -fPIC -O2 -std=gnu99 -Wall -Wextra -o "$out/libToraTraderApi.so" "$here/ToraTraderApi.c"
fi
