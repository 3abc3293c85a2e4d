#!/bin/bash
# ビルドしてテストを実行する（xunit コンソールランナーを Mono と Xvfb で動かす）。
set -e
cd "$(dirname "$0")/.."
dotnet build tests/ShiftRequestTool.Tests -c Release
runner="$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48" -name xunit.console.exe | head -1)"
xvfb-run -a mono "$runner" tests/ShiftRequestTool.Tests/bin/Release/net48/ShiftRequestTool.Tests.dll -parallel none "$@"
