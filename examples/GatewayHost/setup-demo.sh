#!/bin/sh
# Lays out the demo install of the SELBENOR plug-in (012) in TARGET after "dotnet build Dorrinex.sln":
# the gateway host with the plug-in and the cmd stand-in in TARGET/MessageGateway, the demo files of
# demo/ with paths and ports filled in, the tomcat stand-in in selbenor/tomcat/bin, ROOT.war from
# webapps/ROOT, selbenor/postgresql-9.4 pointing at Debian's PostgreSQL binaries, and
# selbenor/erstinstallationsdatenbank.zip made from a fresh initdb cluster. Run as root, it gives the
# install to USER (PostgreSQL refuses to run as root).
# Usage: setup-demo.sh TARGET [DBPORT] [HTTPPORT] [SHUTDOWNPORT] [USER]
set -eu
here=$(cd "$(dirname "$0")" && pwd)
repo=$(cd "$here/../.." && pwd)
target=$1
dbport=${2:-55432}
httpport=${3:-58080}
shutdownport=${4:-58005}
user=${5:-postgres}

mkdir -p "$target"
target=$(cd "$target" && pwd)
cp -r "$here/demo/." "$target/"
mkdir -p "$target/MessageGateway" "$target/selbenor/java" "$target/selbenor/tomcat/bin"
cp "$repo/012_Dorrinex/bin/Debug/"* "$repo/stubs/cmd/bin/Debug/cmd.exe" "$target/MessageGateway/"
cp "$here/bin/Debug/"* "$target/MessageGateway/"
cp "$repo/stubs/tomcat/bin/Debug/catalina.exe" "$repo/stubs/tomcat/catalina.bat" "$target/selbenor/tomcat/bin/"
sed -i -e "s|@ROOT@|$target|g" -e "s|@DBPORT@|$dbport|g" -e "s|@HTTPPORT@|$httpport|g" "$target/selbenor/selbenor.conf"
sed -i -e "s|@SHUTDOWNPORT@|$shutdownport|g" "$target/selbenor/tomcat/conf/server.xml"
ln -sfn "$(ls -d /usr/lib/postgresql/*/ | sort -V | tail -n 1)" "$target/selbenor/postgresql-9.4"
(cd "$target/selbenor/tomcat/webapps/ROOT" && python3 -m zipfile -c ../ROOT.war index.html js)

# The first-install database: a cluster with superuser postgres (password "password"), without Unix sockets.
as_user() { if [ "$(id -u)" = 0 ]; then runuser -u "$user" -- "$@"; else "$@"; fi; }
work=$(mktemp -d)
echo password > "$work/pw"
[ "$(id -u)" = 0 ] && chown -R "$user" "$work"
as_user "$target/selbenor/postgresql-9.4/bin/initdb" -D "$work/db" -U postgres --pwfile="$work/pw" \
  --auth-host=md5 --auth-local=trust -E UTF8 --locale=C >/dev/null
echo "unix_socket_directories = ''" >> "$work/db/postgresql.conf"
(cd "$work/db" && python3 -m zipfile -c "$target/selbenor/erstinstallationsdatenbank.zip" $(ls -A))
rm -rf "$work"
if [ "$(id -u)" = 0 ]; then chown -R "$user" "$target"; fi
