#!/usr/bin/env bash
# Installs MariaDB when it is missing, starts it, creates the database and its user, and loads schema.sql.
set -e
cd "$(dirname "$0")"
if ! command -v mariadbd >/dev/null 2>&1; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi
if ! mariadb-admin ping --silent 2>/dev/null; then
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
  (mysqld_safe >/dev/null 2>&1 &)
  for i in $(seq 1 60); do mariadb-admin ping --silent 2>/dev/null && break; sleep 1; done
fi
mariadb <<'SQL'
CREATE DATABASE IF NOT EXISTS evneza_admin DEFAULT CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'evneza'@'localhost' IDENTIFIED BY 'evneza_pw';
CREATE USER IF NOT EXISTS 'evneza'@'127.0.0.1' IDENTIFIED BY 'evneza_pw';
GRANT ALL PRIVILEGES ON evneza_admin.* TO 'evneza'@'localhost';
GRANT ALL PRIVILEGES ON evneza_admin.* TO 'evneza'@'127.0.0.1';
FLUSH PRIVILEGES;
SQL
mariadb evneza_admin < schema.sql
echo "MariaDB ready: database evneza_admin loaded"
