#!/usr/bin/env bash
# Installs and starts MariaDB when needed, creates the database (first argument) and its user,
# and loads schema.sql and seed.sql into it when it holds no table yet.
set -euo pipefail
DB="${1:-renlanix_ralmerel_certificado}"
DB_USER="${DB_USER:-ralmerel}"
DB_PASS="${DB_PASS:-ralmerel}"
here=$(cd "$(dirname "$0")" && pwd)
if ! command -v mariadb >/dev/null || [ ! -x /usr/sbin/mariadbd ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi
mariadb-admin ping >/dev/null 2>&1 || service mariadb start >/dev/null
mariadb -e "CREATE DATABASE IF NOT EXISTS \`$DB\`;
  CREATE USER IF NOT EXISTS '$DB_USER'@'%' IDENTIFIED BY '$DB_PASS';
  GRANT ALL ON \`$DB\`.* TO '$DB_USER'@'%';"
if [ "$(mariadb -N -e "SELECT COUNT(*) FROM information_schema.tables WHERE table_schema = '$DB'")" = 0 ]; then
  mariadb "$DB" < "$here/schema.sql"
  mariadb "$DB" < "$here/seed.sql"
fi
