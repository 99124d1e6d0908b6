#!/usr/bin/env bash
# skyNews: build, then start MariaDB, fastcgi-mono-server4 and nginx on 127.0.0.1:8080.
#   bash run.sh          build and start; prints the home page address
#   bash run.sh stop     stop what run.sh started (by pid)
#   bash run.sh test     build, start, run the tests, stop
set -u
ROOT=$(cd "$(dirname "$0")" && pwd)
SITE=$ROOT/Melrilin.WebApp.skyNews/src
RUN=$ROOT/.run
PORT=8080; FCGI_PORT=9000; DB_PORT=3306
mkdir -p "$RUN"

stop() {
	for p in nginx fastcgi mariadb; do
		if [ -f "$RUN/$p.pid" ]; then
			pid=$(cat "$RUN/$p.pid")
			kill "$pid" 2>/dev/null
			for i in $(seq 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
			rm -f "$RUN/$p.pid"
		fi
	done
}

start_db() {
	local fresh=0
	if [ ! -d "$RUN/mysql" ]; then
		mariadb-install-db --datadir="$RUN/mysql" --user=root --auth-root-authentication-method=normal >"$RUN/mariadb-install.log" 2>&1 || { cat "$RUN/mariadb-install.log"; exit 1; }
		fresh=1
	fi
	mariadbd --datadir="$RUN/mysql" --socket="$RUN/mysqld.sock" --port=$DB_PORT --bind-address=127.0.0.1 \
		--pid-file="$RUN/mariadb.pid" --user=root --character-set-server=utf8mb4 >"$RUN/mariadb.log" 2>&1 &
	for i in $(seq 60); do [ -S "$RUN/mysqld.sock" ] && break; sleep 0.5; done
	if [ $fresh = 1 ]; then
		mariadb -uroot -S "$RUN/mysqld.sock" -e "CREATE DATABASE skynews CHARACTER SET utf8mb4;
			CREATE USER 'skynews'@'localhost' IDENTIFIED BY 'skynews'; CREATE USER 'skynews'@'127.0.0.1' IDENTIFIED BY 'skynews';
			GRANT ALL ON skynews.* TO 'skynews'@'localhost'; GRANT ALL ON skynews.* TO 'skynews'@'127.0.0.1';" &&
		mariadb -uroot -S "$RUN/mysqld.sock" --default-character-set=utf8mb4 skynews <"$SITE/App_Data/skyNews.sql" || exit 1
	fi
}

start() {
	stop
	dotnet build "$ROOT/Melrilin.WebApp.skyNews/Melrilin.WebApp.skyNews.csproj" -v q -nologo || exit 1
	start_db
	MONO_IOMAP=all fastcgi-mono-server4 /applications=/skyNews:"$SITE/" /socket=tcp:127.0.0.1:$FCGI_PORT /printlog=false >"$RUN/fastcgi.log" 2>&1 &
	echo $! >"$RUN/fastcgi.pid"
	sed -e "s|@RUN@|$RUN|g; s|@SITE@|$SITE|g; s|@STUBS@|$ROOT/stubs|g; s|@PORT@|$PORT|g; s|@FCGI_PORT@|$FCGI_PORT|g" \
		"$ROOT/nginx.conf" >"$RUN/nginx.conf"
	nginx -c "$RUN/nginx.conf" -p "$RUN" || exit 1
	for i in $(seq 120); do
		curl -sf -o /dev/null -m 60 "http://127.0.0.1:$PORT/skyNews/Index.aspx" && break; sleep 1
	done
	echo "http://127.0.0.1:$PORT/skyNews/Index.aspx"
}

case "${1:-start}" in
	stop) stop ;;
	test) start; dotnet test "$ROOT/tests/skyNews.Tests" -nologo; rc=$?; stop; exit $rc ;;
	*) start ;;
esac
