#!/usr/bin/env bash
# Builds the native stand-ins (C, gcc) into stubs/bin: each folder stubs/native/NAME holds a build.sh
# that is handed the output folder. Not for Windows: there the real DLLs are used.
set -e
here="$(cd "$(dirname "$0")" && pwd)"
mkdir -p "$here/bin"
exec 9>"$here/bin/.lock"
flock 9
for b in "$here"/native/*/build.sh; do
  [ -f "$b" ] && bash "$b" "$here/bin"
done
exit 0
