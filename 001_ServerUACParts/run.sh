#!/usr/bin/env bash
# Starts Server.UACParts under Mono with one action, e.g. "001_ServerUACParts/run.sh CHANGELICENSE".
# The stand-ins' state folder comes from stubs/servers/stand-in-state.sh (a scratch copy of
# stubs/state when STUBS_STATE is unset, so a run never changes tracked files; the Mono registry in it).
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
. "$here/../stubs/servers/stand-in-state.sh"
export STUBS_STATE MONO_IOMAP=all
exec mono "$here/bin/Release/net48/Server.UACParts.exe" "$@"
