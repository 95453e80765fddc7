#!/usr/bin/env bash
# Stand-in for regedit.exe (Registry Editor); installed as bin/regedit. There is no
# Registry Editor here, so it records its arguments and the key it would open: the LastKey
# value of HKCU\Software\Microsoft\Windows\CurrentVersion\Applets\Regedit, read from Mono's
# registry files ($HOME/.mono/registry/CurrentUser/.../values.xml).
# Appends "regedit: <arguments> (opens <LastKey>)" to $STUBS_LOG (default $HOME/stubs.log);
# without a LastKey, Registry Editor opens at its root, "Computer".
values="$HOME/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/applets/regedit/values.xml"
last=
if [ -f "$values" ]; then
    # Mono writes each value as <value name="N"\ntype="string">TEXT</value>.
    last=$(awk 'tolower($0) ~ /^<value name="lastkey"$/ { getline; sub(/^type="[^"]*">/, ""); sub(/<\/value>$/, ""); print; exit }' "$values" |
        sed 's/&lt;/</g; s/&gt;/>/g; s/&quot;/"/g; s/&apos;/'"'"'/g; s/&amp;/\&/g')
fi
echo "regedit: ${*:+$* }(opens ${last:-Computer})" >> "${STUBS_LOG:-$HOME/stubs.log}"
