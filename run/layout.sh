#!/usr/bin/env bash
# Builds the runnable program into out/:
#   out/PleasantServiceHost.exe (+ .config)        the service host (008)
#   out/services/EmbeddedWebserver/                its service folder: PleasantServiceHost.xml, the web server (009)
#   out/site/                                      the site it serves (027): Web.config and bin/ (the site and its parts)
set -euo pipefail
cd "$(dirname "$0")/.."
rm -rf out
dotnet build -nologo -v q PleasantServiceHost/PleasantServiceHost.csproj -o out
dotnet build -nologo -v q EmbeddedWebserver/EmbeddedWebserver.csproj -o out/services/EmbeddedWebserver
dotnet build -nologo -v q BelriZo.Website/BelriZo.Website.csproj -o out/site/bin
cp BelriZo.Website/Web.config out/site/
# The site's ASP.NET domain loads the web server's worker from the site's bin folder.
cp out/services/EmbeddedWebserver/Pleasant.WilcoWebServer.dll out/site/bin/
