#!/usr/bin/env bash
# Builds the stand-in of GlobalApi.dll (the trading counter) into "$1/libGlobalApi.so".
set -e
src="$(cd "$(dirname "$0")" && pwd)/globalapi.c"
out="$1/libGlobalApi.so"
[ "$out" -nt "$src" ] || gcc -shared -fPIC -O1 -o "$out" "$src" -lpthread
