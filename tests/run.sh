#!/usr/bin/env bash
# Builds and runs the tests against a test database made fresh from database/schema.sql.
set -euo pipefail
cd "$(dirname "$0")/.."
TEST_DB=ralmerel_test
bash database/setup.sh "$TEST_DB" >/dev/null
mariadb -e "DROP DATABASE \`$TEST_DB\`"
bash database/setup.sh "$TEST_DB"
bash stubs/start.sh
dotnet test tests/API_RALMEREL.Tests
