# Sourced by run-tests.sh and the start scripts: installs with apt-get what is missing and starts the services.
need=""
command -v mono >/dev/null || need="$need mono-complete"
[ -n "$need" ] || [ ! -e /dev/null ]
if [ -n "$need" ]; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -qq && apt-get install -y -qq $need >/dev/null
fi
