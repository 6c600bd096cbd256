#!/usr/bin/env bash
# Installs what the site needs (Debian packages, npm client files), builds it and assembles it in build/site.
set -euo pipefail
cd "$(dirname "$0")"
missing=""
for package in mono-runtime mono-devel mono-fastcgi-server4 nginx-light libmono-sqlite4.0-cil libsqlite3-0 libgdiplus; do
  dpkg -s "$package" >/dev/null 2>&1 || missing="$missing $package"
done
if [ -n "$missing" ]; then
  apt-get update && apt-get install -y $missing
fi
npm ci --no-audit --no-fund
dotnet build src/ImageSlideShow.csproj -c Release -o build/bin

site=build/site
mkdir -p $site/bin $site/App_Data $site/App_GlobalResources $site/ImageSlideShow/Admin $site/Setup/ImageSlideShow \
  $site/ClientScript/jqmojo $site/Data/style/nivoslider/nivo
cp -r stubs/site/. $site/
cp src/Web.config src/WebStore/UI/layout.Master $site/
cp src/ud_ImageSlideShow/*.ascx $site/ImageSlideShow/
cp src/ud_ImageSlideShow/ImageSlideShowEdit.aspx $site/ImageSlideShow/Admin/
cp src/Resources/*.resx $site/App_GlobalResources/
cp src/Setup/* $site/Setup/ImageSlideShow/
cp build/bin/*.dll $site/bin/
cp node_modules/jquery/dist/jquery.min.js $site/ClientScript/
cp node_modules/jcarousel/dist/jquery.jcarousel.min.js node_modules/nivo-slider/jquery.nivo.slider.js $site/ClientScript/jqmojo/
cp node_modules/nivo-slider/nivo-slider.css $site/Data/style/nivoslider/
cp node_modules/nivo-slider/themes/default/* $site/Data/style/nivoslider/nivo/
