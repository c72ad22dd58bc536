#!/usr/bin/env bash
# One script for the project: `bash run.sh test`, `bash run.sh db`,
# `bash run.sh index-example SAVE TARGET LOG`, `bash run.sh skin-demo`. Each installs what is missing (as root) and builds first.
set -euo pipefail
ROOT="$(cd "$(dirname "$0")" && pwd)"
DB_DIR="$ROOT/.db"
DB_PORT=3316
DB_SOCK="$DB_DIR/mysqld.sock"
export MONO_IOMAP=all

setup() {
    local missing=()
    for package in mono-complete libgdiplus xvfb xauth gcc mariadb-server; do
        dpkg -s "$package" >/dev/null 2>&1 || missing+=("$package")
    done
    if [ ${#missing[@]} -gt 0 ]; then
        apt-get update -q
        DEBIAN_FRONTEND=noninteractive apt-get install -y -q "${missing[@]}"
    fi
}

build() {
    dotnet build "$ROOT/all.sln" -nologo -v q
}

# The SQL Server stand-in: MariaDB in MSSQL sql_mode on 127.0.0.1:$DB_PORT, data in .db/.
db() {
    if ! mariadb-admin --no-defaults --socket="$DB_SOCK" -uroot ping >/dev/null 2>&1; then
        mkdir -p "$DB_DIR"
        if [ ! -d "$DB_DIR/data/mysql" ]; then
            mariadb-install-db --no-defaults --user=root --datadir="$DB_DIR/data" >"$DB_DIR/install.log" 2>&1
        fi
        mariadbd --no-defaults --user=root --datadir="$DB_DIR/data" --socket="$DB_SOCK" --port=$DB_PORT \
            --bind-address=127.0.0.1 --sql-mode=MSSQL --character-set-server=utf8mb4 \
            --pid-file="$DB_DIR/mysqld.pid" --log-error="$DB_DIR/error.log" &
        for _ in $(seq 60); do
            mariadb-admin --no-defaults --socket="$DB_SOCK" -uroot ping >/dev/null 2>&1 && break
            sleep 1
        done
    fi
    mariadb --no-defaults --socket="$DB_SOCK" -uroot --default-character-set=utf8mb4 <<SQL
CREATE USER IF NOT EXISTS 'indexer'@'127.0.0.1' IDENTIFIED BY 'indexer';
GRANT ALL ON dbo.* TO 'indexer'@'127.0.0.1';
SQL
    mariadb --no-defaults --socket="$DB_SOCK" -uroot --default-character-set=utf8mb4 <"$ROOT/001_Common/db/schema.sql"
}

case "${1:-}" in
    test)
        setup; build; db
        xvfb-run -a dotnet test "$ROOT/tests/Tests.csproj" --no-build -nologo
        ;;
    db)
        setup; db
        ;;
    index-example)
        shift
        setup; build; db
        mono "$ROOT/examples/IndexDllExample/bin/Debug/net48/IndexDllExample.exe" "$@"
        ;;
    skin-demo)
        setup; build
        if [ -n "${DISPLAY:-}" ]; then
            mono "$ROOT/examples/SkinDemo/bin/Debug/net48/SkinDemo.exe"
        else
            xvfb-run -a mono "$ROOT/examples/SkinDemo/bin/Debug/net48/SkinDemo.exe"
        fi
        ;;
    *)
        echo "usage: bash run.sh test | db | index-example SAVE TARGET LOG | skin-demo" >&2
        exit 2
        ;;
esac
