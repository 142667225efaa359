#!/usr/bin/env bash
# Builds everything and runs the tests under Mono and Xvfb, one at a time (forms on two threads
# at once crash the text drawing under Mono).
set -eo pipefail
cd "$(dirname "$0")"
dotnet build SolneNo.sln -nologo -v q
export MONO_IOMAP=all
# A home of its own: Mono's file dialogs keep their last folder in ~/.mono and make thumbnails of the
# pictures there, which kills the runner when a dialog closes first.
home="$(mktemp -d)"; trap 'rm -rf "$home"' EXIT
HOME="$home" xvfb-run -a mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe \
  tests/SolneNo.Tests/bin/Debug/net48/SolneNo.Tests.dll -noshadow -parallel none "$@"
