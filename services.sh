# Sourced by run-tests.sh and the start scripts: installs with apt-get what is missing and starts
# the services (X display for WinForms' DoEvents, PostgreSQL, nginx with the update folder).
# Settings: BACKEND_PG (connection string it exports), UPDATE_DIR and UPDATE_PORT (update server).
# Functions: backend_database NAME, backend_webapp NAME FOLDER PROJECT DB PORT FCGI_PORT.
need=""
command -v mono >/dev/null || need="$need mono-complete"
command -v Xvfb >/dev/null || need="$need xvfb xauth"
command -v xdpyinfo >/dev/null || need="$need x11-utils"
command -v nginx >/dev/null || need="$need nginx-light"
command -v pg_ctlcluster >/dev/null || need="$need postgresql"
command -v fastcgi-mono-server4 >/dev/null || need="$need mono-fastcgi-server4"
if [ -n "$need" ]; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -qq && apt-get install -y -qq $need >/dev/null
fi

# X display (a killed Xvfb leaves its lock behind)
export DISPLAY=:99
if ! xdpyinfo -display "$DISPLAY" >/dev/null 2>&1; then
  pkill -f "Xvfb $DISPLAY" 2>/dev/null
  rm -f "/tmp/.X${DISPLAY#:}-lock" "/tmp/.X11-unix/X${DISPLAY#:}"
  (Xvfb "$DISPLAY" -screen 0 1024x768x16 >/dev/null 2>&1 &)
  for i in $(seq 20); do xdpyinfo -display "$DISPLAY" >/dev/null 2>&1 && break; sleep 0.5; done
fi

# PostgreSQL: the first cluster, password authentication for postgres on 127.0.0.1
pg_version=$(ls /etc/postgresql 2>/dev/null | sort -n | tail -1)
if ! pg_isready -q -h 127.0.0.1; then
  pg_ctlcluster "$pg_version" main start 2>/dev/null || { pg_ctlcluster "$pg_version" main stop -m immediate 2>/dev/null; pg_ctlcluster "$pg_version" main start; }
  for i in $(seq 30); do pg_isready -q -h 127.0.0.1 && break; sleep 1; done
fi
su postgres -c "psql -q -c \"ALTER USER postgres PASSWORD 'postgres'\"" >/dev/null
export BACKEND_PG="${BACKEND_PG:-Host=127.0.0.1;Port=5432;Username=postgres;Password=postgres}"

# backend_database NAME: creates the database from QuabeLor/Database/schema.sql when it is missing
backend_database() {
  if ! su postgres -c "psql -lqt" | cut -d'|' -f1 | grep -qw "$1"; then
    su postgres -c "createdb '$1'"
    PGPASSWORD=postgres psql -q -h 127.0.0.1 -U postgres -d "$1" -v ON_ERROR_STOP=1 \
      -f "$(dirname "${BASH_SOURCE[0]}")/QuabeLor/Database/schema.sql" >/dev/null
  fi
}

# nginx: the update server is a plain folder on 127.0.0.1
export UPDATE_DIR="${UPDATE_DIR:-/srv/backend-updates}" UPDATE_PORT="${UPDATE_PORT:-8089}"
mkdir -p "$UPDATE_DIR"
cat > /etc/nginx/conf.d/backend-updates.conf <<NGINX
server { listen 127.0.0.1:$UPDATE_PORT; root $UPDATE_DIR; }
NGINX
if pgrep -x nginx >/dev/null; then nginx -s reload; else rm -f /run/nginx.pid; nginx; fi

# backend_webapp NAME FOLDER PROJECT DB PORT FCGI_PORT: builds the web app, makes its database, writes
# its connection string, and serves FOLDER through fastcgi-mono-server4 (FCGI_PORT) behind nginx
# (PORT), both on 127.0.0.1. A second start of the same NAME replaces the first.
backend_webapp() {
  local name=$1 folder=$2 project=$3 db=$4 port=$5 fcgi=$6
  [ -f "$folder/bin/$(basename "$project" .csproj).dll" ] || dotnet build "$project" -nologo -v q >/dev/null
  backend_database "$db"
  printf '<connectionStrings>\n  <add name="Sige3" connectionString="%s;Database=%s" />\n</connectionStrings>\n' \
    "$BACKEND_PG" "$db" > "$folder/connections.config"
  pkill -f "fastcgi-mono-server4.*tcp:127.0.0.1:$fcgi" 2>/dev/null
  sleep 1
  (cd "$folder" && exec fastcgi-mono-server4 /applications=/:"$folder" /socket=tcp:127.0.0.1:$fcgi) \
    >"/tmp/backend-$name.log" 2>&1 </dev/null &
  cat > "/etc/nginx/conf.d/backend-$name.conf" <<NGINX
server {
  listen 127.0.0.1:$port;
  root $folder;
  location / {
    include /etc/nginx/fastcgi_params;
    fastcgi_pass 127.0.0.1:$fcgi;
    fastcgi_param PATH_INFO "";
    fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
  }
}
NGINX
  nginx -s reload
  for i in $(seq 60); do
    curl -sf -m 60 -o /dev/null "http://127.0.0.1:$port/$(basename "$(ls "$folder"/*.asmx | head -1)")" && break
    sleep 1
  done
}
