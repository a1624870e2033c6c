#!/usr/bin/env bash
# Makes a two-title PAL DVD folder $1/MOVIE: audio eng and fra on both titles, a deu subtitle on title 1.
set -euo pipefail
mkdir -p "$1" && cd "$1"
ffmpeg -loglevel error -y -f lavfi -i testsrc=size=720x576:rate=25 -f lavfi -i sine=frequency=440:sample_rate=48000 \
  -f lavfi -i sine=frequency=880:sample_rate=48000 -t 2 -map 0:v -map 1:a -map 2:a -target pal-dvd t1.mpg
ffmpeg -loglevel error -y -f lavfi -i color=black:size=720x576 -frames:v 1 \
  -vf "drawbox=x=100:y=480:w=300:h=40:color=white:t=fill,format=rgba,colorkey=black" sub.png
echo '<subpictures><stream><spu start="00:00:00.00" end="00:00:01.50" image="sub.png"/></stream></subpictures>' > sub.xml
spumux sub.xml < t1.mpg > t1s.mpg 2> /dev/null
echo '<dvdauthor><vmgm/><titleset><titles><audio lang="en"/><audio lang="fr"/><subpicture lang="de"/>
<pgc><vob file="t1s.mpg"/></pgc><pgc><vob file="t1.mpg"/></pgc></titles></titleset></dvdauthor>' > dvd.xml
VIDEO_FORMAT=PAL dvdauthor -o MOVIE -x dvd.xml 2> /dev/null
