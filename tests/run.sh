#!/bin/bash
# The one test command (see README): builds the virtual cable's preload library and the projects,
# then runs the tests under Xvfb. The main-window test runs in a test process of its own, since
# MainForm makes the program's own InterProg beside the tests' one.
set -e
cd "$(dirname "$0")/.."
gcc -shared -fPIC -O2 -o stubs/ptyioctl.so stubs/ptyioctl.c -ldl
dotnet build tests/Tests.csproj
export LD_PRELOAD=$PWD/stubs/ptyioctl.so MONO_IOMAP=all
xvfb-run -a dotnet test tests/Tests.csproj --no-build --filter "Category=Gui"
xvfb-run -a dotnet test tests/Tests.csproj --no-build --filter "Category!=Gui"
