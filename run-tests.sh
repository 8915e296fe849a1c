#!/usr/bin/env bash
# 启动 MariaDB（lower_case_table_names=1，未应答时），建库与用户，重新载入 db/schema.sql，然后运行测试。
set -euo pipefail
cd "$(dirname "$0")"

if ! mysqladmin ping >/dev/null 2>&1; then
    mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
    mysqld_safe --lower_case_table_names=1 --bind-address=127.0.0.1 >/dev/null 2>&1 &
    for i in $(seq 1 60); do
        mysqladmin ping >/dev/null 2>&1 && break
        sleep 1
    done
fi
if [ "$(mysql -N -e 'SELECT @@lower_case_table_names')" != "1" ]; then
    echo "MariaDB 正在运行，但未设 lower_case_table_names=1：请停止它后重试。" >&2
    exit 1
fi

mysql <<'SQL'
CREATE DATABASE IF NOT EXISTS briraria CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'briraria'@'localhost' IDENTIFIED BY 'briraria';
CREATE USER IF NOT EXISTS 'briraria'@'127.0.0.1' IDENTIFIED BY 'briraria';
GRANT ALL ON briraria.* TO 'briraria'@'localhost';
GRANT ALL ON briraria.* TO 'briraria'@'127.0.0.1';
SQL
mysql --default-character-set=utf8mb4 briraria < db/schema.sql

xvfb-run -a dotnet test "$@"
