#!/bin/sh
# Installs the SOLTERIX Desktop stand-in where the add-in looks first: LocalApplicationData/Programs/solterix-desktop
# as Mono resolves it ($XDG_DATA_HOME or ~/.local/share). Its launcher runs node on server.js in this folder.
set -e
here=$(cd "$(dirname "$0")" && pwd)
[ -d "$here/node_modules" ] || (cd "$here" && npm ci --no-audit --no-fund)
target="${XDG_DATA_HOME:-$HOME/.local/share}/Programs/solterix-desktop"
mkdir -p "$target"
printf '#!/bin/sh\nexec "%s" "%s" "$@"\n' "$(command -v node)" "$here/server.js" > "$target/SOLTERIX Desktop.exe"
chmod +x "$target/SOLTERIX Desktop.exe"
echo "installed: $target/SOLTERIX Desktop.exe"
