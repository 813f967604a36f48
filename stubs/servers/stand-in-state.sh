# Sourced by the start commands (". stubs/servers/stand-in-state.sh"): names the stand-ins' state
# folder. When STUBS_STATE is unset, the samples in stubs/state are copied to a new scratch folder,
# so a run never changes tracked files. The Mono registry (MONO_REGISTRY_PATH) lives in it too.
if [ -z "${STUBS_STATE:-}" ]; then
    STUBS_STATE=$(mktemp -d)
    cp -r "$(dirname "${BASH_SOURCE[0]}")/../state/." "$STUBS_STATE/"
    export STUBS_STATE
fi
export MONO_REGISTRY_PATH="${MONO_REGISTRY_PATH:-$STUBS_STATE/registry}"
echo "Stand-in state: $STUBS_STATE" >&2
