#!/usr/bin/env bash
# Starts the school system's web app (007) on 127.0.0.1: nginx on SIGE3_PORT (8080), the FastCGI server
# on SIGE3_FCGI_PORT (9000), the database SIGE3_DB (sige3), made from QuabeLor/Database/schema.sql.
cd "$(dirname "$0")"
. ./services.sh
backend_webapp sige3 "$PWD/SIGE3WebService" SIGE3WebService/SIGE3WebService.csproj \
  "${SIGE3_DB:-sige3}" "${SIGE3_PORT:-8080}" "${SIGE3_FCGI_PORT:-9000}"
echo "SIGE3WebService: http://127.0.0.1:${SIGE3_PORT:-8080}/SIGE3WebService.asmx"
