#!/usr/bin/env bash
# Builds everything and runs the tests under Mono and Xvfb, one at a time (forms on two threads
# at once crash the text drawing under Mono).
set -eo pipefail
cd "$(dirname "$0")"
dotnet build SolneNo.sln -nologo -v q
runner=~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe
# A home of their own: Mono's file dialogs remember their last folder there, and a folder full of
# images makes their thumbnail thread crash the run.
export HOME=$(mktemp -d)
export MONO_IOMAP=all
xvfb-run -a mono "$runner" \
  tests/SolneNo.Tests/bin/Debug/net48/SolneNo.Tests.dll -noshadow -parallel none "$@"
