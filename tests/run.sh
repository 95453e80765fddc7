#!/usr/bin/env bash
# Builds the solution and the stand-ins, then runs every test under Mono inside xvfb-run,
# on a scratch registry and home folder that are thrown away afterwards.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build DefaultProgramsEditorWizard.sln -nologo -v q
bash stubs/build.sh
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
scratch=$(mktemp -d)
trap 'rm -rf "$scratch"' EXIT
export MONO_REGISTRY_PATH="$scratch/registry" HOME="$scratch/home"
export SystemRoot="$PWD/stubs/bin" ProgramFiles="$scratch/programs" PATH="$PWD/stubs/bin:$PATH" LD_LIBRARY_PATH="$PWD/stubs/bin${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
mkdir -p "$MONO_REGISTRY_PATH" "$HOME"
xvfb-run -a mono "$runner" tests/bin/Debug/net48/Tests.dll -noshadow "$@"
