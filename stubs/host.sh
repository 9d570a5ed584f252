#!/usr/bin/env bash
# Stand-in for the Windows server that WEBTID-Install drives: prepares once, in
# ${WEBTID_HOST:-/tmp/webtid-host}, a fake %windir% (IIS's applicationHost.config), Mono's registry
# seeded as an IIS server holds it, the WEBTID site folder, the maker's download server (python3 on
# ports 80 and 443 of 127.0.0.1) and the customer's database (PostgreSQL with the GlobalReg table),
# then runs COMMAND… inside it with stubs/bin (DISM, cmd.exe, notepad.exe …) first on PATH.
# Usage: stubs/host.sh COMMAND [ARG…]
set -euo pipefail
STUBS=$(cd "$(dirname "$0")" && pwd)
export WEBTID_HOST=${WEBTID_HOST:-/tmp/webtid-host}

# What this host needs from Debian, installed only when missing.
need=()
command -v mono >/dev/null || need+=(mono-complete)
command -v xvfb-run >/dev/null || need+=(xvfb xauth)
command -v odbcinst >/dev/null || need+=(unixodbc)
odbcinst -q -d 2>/dev/null | grep -qx '\[PostgreSQL Unicode\]' || need+=(odbc-postgresql)
command -v pg_ctlcluster >/dev/null || need+=(postgresql)
command -v openssl >/dev/null || need+=(openssl)
command -v cert-sync >/dev/null || need+=(ca-certificates-mono)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq >&2
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >&2
fi

export windir="$WEBTID_HOST/Windows" SystemRoot="$WEBTID_HOST/Windows" SystemDrive="$WEBTID_HOST"
export MONO_REGISTRY_PATH="$WEBTID_HOST/registry" MONO_IOMAP=all
export PATH="$STUBS/bin:$PATH"
WWWROOT="$WEBTID_HOST/inetpub/wwwroot"

# regkey HIVE 'KEY\PATH' 'Name:type:value'…  writes one registry key as Mono keeps it.
regkey() {
  local dir="$MONO_REGISTRY_PATH/$1/$(printf '%s' "$2" | tr '\\' '/' | tr 'A-Z' 'a-z')"
  shift 2
  mkdir -p "$dir"
  { echo '<values>'
    for v in "$@"; do
      printf '<value name="%s" type="%s">%s</value>\n' "${v%%:*}" "$(cut -d: -f2 <<<"$v")" "$(cut -d: -f3- <<<"$v")"
    done
    echo '</values>'; } > "$dir/values.xml"
}

if [ ! -f "$WEBTID_HOST/.prepared" ]; then
  mkdir -p "$WEBTID_HOST" "$WWWROOT"
  cp -r "$STUBS/windows" "$windir"
  chmod +x "$windir"/Microsoft.NET/Framework/v3.0/"Windows Communication Foundation"/ServiceModelReg.exe \
    "$windir"/Microsoft.NET/Framework64/v4.0.30319/SetupCache/*/setup.exe
  echo '<html><body>IIS</body></html>' > "$WWWROOT/iisstart.htm"

  LM=LocalMachine
  regkey $LM 'SOFTWARE\Microsoft\InetStp' 'MajorVersion:int:10' 'MinorVersion:int:0' "PathWWWRoot:string:$WWWROOT" \
    'SetupString:string:IIS 10.0' "InstallPath:string:$windir/system32/inetsrv"
  regkey $LM 'SOFTWARE\Microsoft\InetStp\Components' 'StaticContent:int:1' 'ManagementConsole:int:1' \
    'ASPNET45:int:1' 'NetFxExtensibility45:int:1' 'DefaultDocument:int:1'
  regkey $LM 'SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full' 'Version:string:4.8.03761' 'Release:int:528049' 'Install:int:1'
  regkey $LM 'SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5' 'Install:int:1' 'Version:string:3.5.30729.4926' 'SP:int:1'
  regkey $LM 'SOFTWARE\Microsoft\ASP.NET\4.0.30319.0' "Path:string:$windir/Microsoft.NET/Framework64/v4.0.30319" 'DllFullPath:string:aspnet_isapi.dll'
  regkey $LM 'SOFTWARE\Microsoft\Windows NT\CurrentVersion' 'ProductName:string:Windows Server 2019 Standard' \
    'EditionID:string:ServerStandard' 'CurrentVersion:string:6.3' 'CurrentMajorVersionNumber:int:10' \
    'CurrentMinorVersionNumber:int:0' 'CurrentBuildNumber:string:17763' 'InstallationType:string:Server'
  drivers=()
  while read -r d; do [ -n "$d" ] && drivers+=("$d:string:Installed"); done < <(odbcinst -q -d | tr -d '[]')
  regkey $LM 'SOFTWARE\ODBC\ODBCINST.INI\ODBC Drivers' "${drivers[@]}"
  touch "$WEBTID_HOST/.prepared"
fi

# The download server's names resolve to this machine.
for name in dorvobex.se downloads.example checkip.dyndns.org; do
  grep -qE "^127\.0\.0\.1[[:space:]].*\b$name\b" /etc/hosts || echo "127.0.0.1 $name" >> /etc/hosts
done

# Its certificate, trusted by the system and by Mono; each host folder has its own subject and
# trusted file, so that one folder's certificate never replaces another's.
id=$(printf '%s' "$WEBTID_HOST" | md5sum | cut -c1-8)
if [ ! -f "$WEBTID_HOST/server.pem" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=downloads.example/O=WEBTID host $id" \
    -addext "subjectAltName=DNS:downloads.example,DNS:dorvobex.se,DNS:checkip.dyndns.org" \
    -keyout "$WEBTID_HOST/server.key" -out "$WEBTID_HOST/server.pem" 2>/dev/null
fi
ca=/usr/local/share/ca-certificates/webtid-host-$id.crt
if ! cmp -s "$WEBTID_HOST/server.pem" "$ca"; then
  cp "$WEBTID_HOST/server.pem" "$ca"
  update-ca-certificates >/dev/null 2>&1
  cert-sync --quiet /etc/ssl/certs/ca-certificates.crt >/dev/null 2>&1 || true
fi

# The customer's database: user, database and GlobalReg table.
[ -n "$(pg_lsclusters -h)" ] || pg_createcluster "$(ls /usr/lib/postgresql | sort -n | tail -1)" main >/dev/null
pg_lsclusters -h | while read -r ver cluster port status rest; do
  [ "$status" = online ] || pg_ctlcluster "$ver" "$cluster" start
done
for i in $(seq 20); do su postgres -c 'psql -qtAc "select 1"' >/dev/null 2>&1 && break; sleep 0.5; done
su postgres -c "psql -qtAc \"select 1 from pg_roles where rolname='webtid'\"" | grep -q 1 ||
  su postgres -c "psql -qc \"create user webtid password 'webtid'\""
su postgres -c "psql -qtAc \"select 1 from pg_database where datname='webtid'\"" | grep -q 1 ||
  su postgres -c "psql -qc 'create database webtid owner webtid'"
PGPASSWORD=webtid psql -q -h 127.0.0.1 -U webtid webtid -c \
  'set client_min_messages=warning; create table if not exists GlobalReg (cKey varchar(100) primary key, cValue varchar(2000))' >/dev/null

# The download server, stopped with the command.
python3 "$STUBS/www/server.py" "$STUBS/www" "$WEBTID_HOST" &
server=$!
trap 'kill $server 2>/dev/null || true' EXIT
for i in $(seq 40); do
  (exec 3<>/dev/tcp/127.0.0.1/443) 2>/dev/null && (exec 3<>/dev/tcp/127.0.0.1/80) 2>/dev/null && break
  sleep 0.25
done

"$@"
