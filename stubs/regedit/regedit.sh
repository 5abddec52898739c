#!/bin/sh
# Stand-in for regedit.exe on PATH (copied to bin/regedit.exe by the build). Mono starts a managed
# .exe found on PATH as `mono regedit.exe`, by its bare name, which fails outside its folder; this
# launcher, not being managed, is run directly and starts the managed stand-in by its full path.
exec mono "$(dirname "$0")/managed/regedit.exe" "$@"
