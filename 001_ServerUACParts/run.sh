#!/usr/bin/env bash
# Starts Server.UACParts under Mono with one action, e.g. "001_ServerUACParts/run.sh CHANGELICENSE".
# When STUBS_STATE is unset, the stand-ins' sample state (stubs/state) is first copied to a
# scratch folder, so a run never changes tracked files. The Mono registry lives in the state folder.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
if [ -z "${STUBS_STATE:-}" ]; then
    STUBS_STATE="$(mktemp -d)"
    cp -r "$here/../stubs/state/." "$STUBS_STATE"
    echo "Stand-in state: $STUBS_STATE" >&2
fi
export STUBS_STATE MONO_IOMAP=all
export MONO_REGISTRY_PATH="${MONO_REGISTRY_PATH:-$STUBS_STATE/registry}"
exec mono "$here/bin/Release/net48/Server.UACParts.exe" "$@"
