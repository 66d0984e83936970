#!/usr/bin/env bash
# Builds RestoreLib, its stand-ins (stubs/), its tests and the example, and runs them under Mono.
#   bash run.sh test                      build, then run the tests under Xvfb
#   bash run.sh example [lock password]   build, start the HDL-GTR stand-in, run the example on it
set -euo pipefail
cd "$(dirname "$0")"

dotnet build RestoreLib.slnx -c Release -nologo -v quiet
export MONO_BROWSER_ENGINE=webkit

case "${1:-test}" in
test)
    out=tests/RestoreLib.Tests/bin/Release/net48
    packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
    log=$(mktemp)
    status=0
    MONO_PATH="$PWD/$out" xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
        "$out/RestoreLib.Tests.dll" -noshadow 2>&1 | grep -v '^CCrawlerBase:DocumentComplete$' | tee "$log" || status=$?
    # xunit's summary, as the closing line CI reads: "N passed, N failed"
    sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$log" |
        awk '{ print "tests: " ($1 - $2 - $3 - $4) " passed, " ($2 + $3) " failed, " $4 " skipped" }'
    rm -f "$log"
    exit $status
    ;;
example)
    port=${PORT:-18765}
    mono stubs/appliance/bin/Release/net48/HdlGtAppliance.exe "$port" admin-pw --gtr &
    appliance=$!
    trap 'kill $appliance' EXIT
    sleep 2
    # On a desktop the example's windows show (a lock password is typed into its dialog).
    display="xvfb-run -a"
    [ -n "${DISPLAY:-}" ] && display=""
    $display mono example/bin/Release/net48/RestoreExample.exe "127.0.0.1:$port" admin admin-pw "1.10<=" ${2:+"$2"} |
        grep -v '^CCrawlerBase:DocumentComplete$'
    ;;
*)
    echo "usage: bash run.sh [test | example [lock password]]" >&2
    exit 2
    ;;
esac
