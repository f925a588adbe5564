#!/usr/bin/env bash
# Builds the solution and runs the tests; exits with the tests' status.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Security.sln
dotnet test Security.sln --no-build
