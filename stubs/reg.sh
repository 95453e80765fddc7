#!/usr/bin/env bash
# Stand-in for reg.exe (the Windows registry tool), which Backup runs; installed as bin/reg.
# It works on Mono's registry, which keeps every key as a folder (lower-cased name) holding
# a values.xml: HKLM under $MONO_REGISTRY_PATH/LocalMachine, HKCR under
# $MONO_REGISTRY_PATH/ClassesRoot (default /etc/mono/registry), HKCU under
# $HOME/.mono/registry/CurrentUser.
#   reg save <KEY> <file> [/y]   writes the key's folder tree into <file> (a tar archive;
#                                a missing key gives an empty archive). Without /y an
#                                existing file is an error.
#   reg restore <KEY> <file>     replaces the key's folder tree with the saved one (an empty
#                                archive removes the key).
# KEY is HKLM\..., HKCU\..., HKCR\... or HKEY_LOCAL_MACHINE\... etc. Exit code 0 on success,
# 1 on error, as reg.exe. A running Mono process keeps the keys it has read in memory and
# writes changed keys back later, so a restore is meant to be followed by a restart of the
# program (as Windows asks for after a restore).
# Appends "reg: <arguments>" to $STUBS_LOG (default $HOME/stubs.log).
echo "reg: $*" >> "${STUBS_LOG:-$HOME/stubs.log}"
fail() { echo "ERROR: $*" >&2; exit 1; }
op=${1,,} key=${2:-} file=${3:-}
[ -n "$file" ] && { [ "$op" = save ] || [ "$op" = restore ]; } || fail "Invalid syntax. Usage: reg save|restore <KEY> <file> [/y]"
hive=${key%%\\*}
case "${hive^^}" in
    HKLM|HKEY_LOCAL_MACHINE) root="${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine" ;;
    HKCR|HKEY_CLASSES_ROOT) root="${MONO_REGISTRY_PATH:-/etc/mono/registry}/ClassesRoot" ;;
    HKCU|HKEY_CURRENT_USER) root="$HOME/.mono/registry/CurrentUser" ;;
    *) fail "Invalid key name." ;;
esac
# Mono stores a key path lower-cased, with "/" for "\".
sub=${key#*\\}
[ "$sub" = "$key" ] && sub=
sub=${sub,,}
dir="$root/${sub//\\//}"
case "$op" in
    save)
        if [ -e "$file" ] && [ "${4,,}" != /y ]; then fail "The file $file already exists."; fi
        if [ -d "$dir" ]; then tar -C "$dir" -cf "$file" . || fail "Cannot write $file."
        else tar -cf "$file" -T /dev/null || fail "Cannot write $file."; fi ;;
    restore)
        [ -f "$file" ] || fail "The system cannot find the file specified."
        entries=$(tar -tf "$file") || fail "$file is not a saved key."
        rm -rf "$dir"
        if [ -n "$entries" ]; then mkdir -p "$dir" && tar -C "$dir" -xf "$file" || fail "Cannot restore $file."; fi ;;
esac
echo "The operation completed successfully."
