#!/usr/bin/env bash
# Installs, builds and starts everything with start.sh, runs the tests against the page it serves, then stops it all.
set -euo pipefail
cd "$(dirname "$0")"
trap 'bash start.sh stop' EXIT
bash start.sh
dotnet test tests/MemberInfo.Tests.csproj
