#!/usr/bin/env bash
# Makes a backup file for RESTORE from the SQL Server stand-in of a state folder (sqlserver.json;
# $STUBS_STATE, else stubs/state):
#     stubs/tools/make-backup.sh BACKUP.vrbu [COMPUTERNAME] [DBVERSION]
# The zip holds each database as NAME.bak and BackupSettings.xml: the management database's version
# and the computer name (by default this machine's and this computer's), and its registered services.
set -euo pipefail
out="$(realpath -m "$1")"
state="${STUBS_STATE:-$(cd "$(dirname "$0")/../state" && pwd)}"
work="$(mktemp -d)"
trap 'rm -rf "$work"' EXIT
for db in Surveillance SurveillanceIdentityServer EventServer; do
    jq ".Databases.$db" "$state/sqlserver.json" > "$work/$db.bak"
done
{
    echo '<BackupSettings>'
    echo "  <ConfigData Component=\"Corporate\"><CorporateConfigData><DBVersion>${3:-$(jq -r .Version "$work/Surveillance.bak")}</DBVersion><ComputerName>${2:-$(hostname)}</ComputerName></CorporateConfigData></ConfigData>"
    jq -r '.RegisteredServices[]? | "  <RegisteredService InstanceId=\"\(.InstanceId)\" TypeId=\"\(.TypeId)\" Name=\"\(.Name|@html)\" Description=\"\(.Description|@html)\" CustomData=\"\(.CustomData|@html)\" Enabled=\"\(.Enabled)\" Trusted=\"\(.Trusted)\">"
        + ([.Addresses[]? | "<Address URL=\"\(.URL|@html)\" Type=\"\(.Type|@html)\"/>"] | join("")) + "</RegisteredService>"' "$work/Surveillance.bak"
    echo '</BackupSettings>'
} > "$work/BackupSettings.xml"
rm -f "$out"
(cd "$work" && zip -q "$out" BackupSettings.xml ./*.bak)
echo "$out"
