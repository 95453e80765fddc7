#!/usr/bin/env bash
# Stand-in for explorer.exe (Windows Explorer); installed as bin/explorer.exe, which the
# program starts as %SystemRoot%\explorer.exe. There is no Explorer or browser here, so it
# records what it was asked: /select,"file" (show the file in its folder) or a web address
# (which Explorer opens in the default browser).
# Appends "explorer.exe: <arguments>" to $STUBS_LOG (default $HOME/stubs.log).
echo "explorer.exe: $*" >> "${STUBS_LOG:-$HOME/stubs.log}"
