#!/usr/bin/env bash
# Starts the recharge web app (005) on 127.0.0.1: nginx on CARREGAMENTO_PORT (8082), the FastCGI server on
# CARREGAMENTO_FCGI_PORT (9002), the school database CARREGAMENTO_DB (sige3), made from schema.sql when missing.
cd "$(dirname "$0")"
. ./services.sh
backend_webapp carregamento "$PWD/CarregamentoAPI" CarregamentoAPI/CarregamentoAPI.csproj \
  "${CARREGAMENTO_DB:-sige3}" "${CARREGAMENTO_PORT:-8082}" "${CARREGAMENTO_FCGI_PORT:-9002}"
echo "CarregamentoAPI: http://127.0.0.1:${CARREGAMENTO_PORT:-8082}/Service1.asmx"
