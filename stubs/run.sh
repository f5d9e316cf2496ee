#!/usr/bin/env bash
# Starts the program against two stand-in devices (see README): sets up the run network (as root,
# a veth pair hn0/hn1 with 127.77.0.1/24 on hn0, all traffic on loopback), points the program's
# factory network into it, starts the device stand-in and the program under Xvfb, with Liberation
# Sans for the forms' "Microsoft Sans Serif" (stubs/fonts.conf).
# Build first with the README's build-and-test command.
set -euo pipefail
cd "$(dirname "$0")/.."
program=LORRIRIA.HeatNetOnline.Browser/bin/Release/net48
stub=stubs/device/bin/Release/net48

if ! ip link show hn0 >/dev/null 2>&1; then
  ip link add hn0 type veth peer name hn1
fi
ip link set hn0 up
ip link set hn1 up
ip addr replace 127.77.0.1/24 dev hn0
ip route replace local 127.77.0.0/24 dev lo table local

sed -i -e 's|key="DeviceWebServer.DefaultIPAddress" value="[^"]*"|key="DeviceWebServer.DefaultIPAddress" value="127.77.0.100"|' \
       -e 's|key="DeviceWebServer.DefaultSubnetMask" value="[^"]*"|key="DeviceWebServer.DefaultSubnetMask" value="255.255.255.0"|' \
       -e 's|key="DeviceWebServer.DefaultGatewayAddress" value="[^"]*"|key="DeviceWebServer.DefaultGatewayAddress" value="127.77.0.1"|' \
       "$program/HeatNetOnlineBrowser.exe.config"

export ADDP_STUB_ENDPOINT="${ADDP_STUB_ENDPOINT:-127.0.0.1:30718}"
export FONTCONFIG_FILE="$PWD/stubs/fonts.conf"
mono "$stub/DeviceStub.exe" --factory 127.77.0.100,255.255.255.0,127.77.0.1 \
  --device ip=127.77.0.10,mask=255.255.255.0,gateway=127.77.0.1,mac=00:40:9D:52:00:0A,model=A,version=2.05-b,build=1234 \
  --device ip=127.77.0.11,mask=255.255.255.0,gateway=127.77.0.1,mac=00:40:9D:52:00:0B,model=B,version=3.10-c,build=2001,external=8080 \
  --service 127.0.0.1:8081 > /tmp/heatnet-devices.log 2>&1 &
stub_pid=$!
trap 'kill $stub_pid 2>/dev/null || true' EXIT
sleep 1

MONO_IOMAP=all xvfb-run -a ${XVFB_ARGS:-} mono "$program/HeatNetOnlineBrowser.exe"
