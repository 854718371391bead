#!/usr/bin/env bash
# Starts WelriTec as a user would: builds when the sources changed, starts the devotional service
# replacement on the loopback address the app's DefaultServiceURL names, then runs the app on the
# stand-in Android device, reading typed commands (see README). The device keeps the app's files
# in .device/, as Android keeps an app's private folder.
set -euo pipefail
cd "$(dirname "$0")"
launcher=example/Launcher/bin/Debug/net48/Launcher.exe
service=stubs/DevotionalServices/bin/Debug/net48/DevotionalServices.exe
if [ ! -f "$launcher" ] || [ ! -f "$service" ] || [ -n "$(find src stubs example -newer "$launcher" -type f -not -path '*/bin/*' -not -path '*/obj/*' -not -name '*.txt' | head -n 1)" ]; then
  dotnet build WelriTec.sln -nologo -v q >&2
fi
url=$(sed -n 's:.*name="DefaultServiceURL">\(.*\)</string>.*:\1:p' src/Resources/values/Strings.xml)
prefix=$(echo "$url" | sed -E 's#^(https?://[^/]+/).*#\1#')
mono "$service" "$prefix" stubs/DevotionalServices &
service_pid=$!
trap 'kill "$service_pid" 2>/dev/null || true' EXIT
sleep 1
mkdir -p .device
# The app blocks pool threads while it waits for the service; Mono's pool of one thread a core
# would hold back its timers meanwhile.
HOME="$PWD/.device" MONO_THREADS_PER_CPU=16 mono "$launcher"
