#!/usr/bin/env bash
# Builds and starts the printer controller in its output folder, with the stand-ins in place:
# the restaurant's web server (stubs/server) on the port that online_settings.txt names,
# the browser's registry entry (stubs/registry) and the POS devices that pos_devices.txt lists.
set -e
root=$(cd "$(dirname "$0")" && pwd)
dotnet build "$root" -v q -nologo
cd "$root/src/bin/Debug/net48"
port=$(sed 's/.*localhost:\([0-9]*\).*/\1/' online_settings.txt)
mono "$root/stubs/server/bin/Debug/net48/Server.exe" "$port" . &
trap 'kill $!' EXIT
MONO_REGISTRY_PATH="$root/stubs/registry" MONO_IOMAP=all mono PrinterController.exe
