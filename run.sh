#!/usr/bin/env bash
# Starts the API on http://127.0.0.1:5000 (Development) with its database and the local stand-ins.
set -euo pipefail
cd "$(dirname "$0")"
bash database/setup.sh
bash stubs/start.sh
ASPNETCORE_ENVIRONMENT=Development exec dotnet run --project API_RALMEREL --urls http://127.0.0.1:5000
