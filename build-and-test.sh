#!/usr/bin/env bash
# Builds the whole solution in Release and runs the tests under Mono and Xvfb.
# Installs Mono and Xvfb first when this machine lacks them (Debian).
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! command -v xauth >/dev/null; then
    SUDO=""; [ "$(id -u)" = 0 ] || SUDO=sudo
    $SUDO apt-get update
    DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y --no-install-recommends mono-devel xvfb xauth
fi
dotnet build UACPartsAndReporting.sln -c Release
xvfb-run -a dotnet test tests/Tests.csproj -c Release --no-build --logger "console;verbosity=normal"
