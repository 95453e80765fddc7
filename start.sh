#!/usr/bin/env bash
# Starts the program on Mono with the stand-ins of stubs/ and a registry of its own:
# builds it and the stand-ins, seeds .run/ from the sample data in stubs/registry the first
# time (later runs keep what the program changed), and runs it under xvfb-run when there
# is no display. Arguments are passed to the program (e.g. bash start.sh -backup).
set -euo pipefail
repo=$(cd "$(dirname "$0")" && pwd)
cd "$repo"
dotnet build src/DefaultProgramsEditorWizard -nologo -v q
bash stubs/build.sh
run="$repo/.run"
if [ ! -d "$run/registry" ]; then
    mkdir -p "$run/registry"
    cp -r stubs/registry/LocalMachine stubs/registry/ClassesRoot "$run/registry/"
fi
if [ ! -d "$run/home/.mono/registry" ]; then
    mkdir -p "$run/home/.mono/registry"
    cp -r stubs/registry/CurrentUser "$run/home/.mono/registry/"
fi
export MONO_REGISTRY_PATH="$run/registry" HOME="$run/home" STUBS_LOG="$run/stubs.log"
export SystemRoot="$repo/stubs/bin" ProgramFiles="$run/programs" PATH="$repo/stubs/bin:$PATH"
export LD_LIBRARY_PATH="$repo/stubs/bin${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
exe="$repo/src/DefaultProgramsEditorWizard/bin/Debug/net48/DefaultProgramsEditorWizard.exe"
if [ -z "${DISPLAY:-}" ]; then
    exec xvfb-run -a mono "$exe" "$@"
fi
exec mono "$exe" "$@"
