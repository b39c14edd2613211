#!/bin/bash
# Starts the virtual cable (a socat pseudo-terminal pair) and the stand-in unit on its far end.
# usage: bash stubs/standin.sh PROGRAM_END DEVICE_END [unit options: --pin 1234, --terminal, --can ...]
# The program opens PROGRAM_END (typed into the port box) and is started with
# LD_PRELOAD=stubs/ptyioctl.so (see README). Ctrl+C stops both.
set -e
here=$(cd "$(dirname "$0")" && pwd)
gcc -shared -fPIC -O2 -o "$here/ptyioctl.so" "$here/ptyioctl.c" -ldl
dotnet build -v q "$here/Device/Device.csproj" >/dev/null
a=$1 b=$2
shift 2
socat pty,raw,echo=0,link="$a" pty,raw,echo=0,link="$b" &
cable=$!
trap 'kill $cable' EXIT
while [ ! -e "$b" ]; do sleep 0.1; done
mono "$here/Device/bin/Debug/net48/Device.exe" --port "$b" "$@"
