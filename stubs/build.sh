#!/usr/bin/env bash
# Builds the stand-ins into stubs/bin: the native shell32/shlwapi libraries (gcc) and
# executable copies of the program stand-ins (reg, regedit, explorer.exe). Only what
# changed is rebuilt. tests/run.sh and start.sh call it.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p bin
for dll in shell32 shlwapi; do
    if [ "$dll.c" -nt "bin/lib$dll.so" ]; then gcc -shared -fPIC -O2 -Wall -o "bin/lib$dll.so" "$dll.c"; fi
done
for pair in reg.sh:reg regedit.sh:regedit explorer.sh:explorer.exe; do
    if [ "${pair%%:*}" -nt "bin/${pair#*:}" ]; then install -m 755 "${pair%%:*}" "bin/${pair#*:}"; fi
done
