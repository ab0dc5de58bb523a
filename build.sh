#!/bin/bash
# Builds the three programs and the stand-ins into bin/, then runs the tests under Mono and Xvfb.
# bash build.sh --no-test   builds only.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build cocodori.sln -nologo -v q
mkdir -p bin/x86
cp bin/x64/dpinst.exe bin/x86/
cp InstDrv/usbinst.inf bin/x64/
cp InstDrv/usbinst.inf bin/x86/
gcc -shared -fPIC -O2 -Wall -o bin/win32.so stubs/win32/win32.c -lpthread
for dir in bin bin/tests; do
	for name in user32.dll USER32.DLL User32.dll user32 setupapi.dll kernel32.dll winusb.dll; do
		cp bin/win32.so "$dir/$name"
	done
done
[ "${1:-}" = "--no-test" ] && exit 0
runner="$(find ~/.nuget/packages -path '*xunit.runner.console/2.9.3/tools/net472/xunit.console.exe' | head -1)"
export HOME="$(mktemp -d)"
xvfb-run -a mono "$runner" bin/tests/tests.dll -noshadow -parallel none | tee bin/tests/result.txt
# the plain closing line: N passed, N failed
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\).*/\1 \2 \3/p' bin/tests/result.txt |
	awk '{ print ($1 - $2 - $3) " passed, " ($2 + $3) " failed" }'
