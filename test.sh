#!/usr/bin/env bash
# Starts the site through start.sh, drives it over HTTP with curl and stops it again; the last line says "N passed, N failed".
cd "$(dirname "$0")"
site=http://127.0.0.1:8080
run=$(date +%s%N)
tmp=$(mktemp -d)
setsid ./start.sh > "$tmp/site.log" 2>&1 &
pid=$!
trap 'kill -- -$pid; rm -rf "$tmp" src/Files/*$run*' EXIT
for i in $(seq 180); do curl -sf -o /dev/null $site/Store && break; sleep 1; done
passed=0 failed=0
check() { # a name, then a command that succeeds when the job works
    if "${@:2}"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1"; fi
}
get() { curl -s -b "$tmp/admin" "$site$@"; } # as the admin that Approve signs in
has() { get "${@:2}" | grep -q "$1"; }
not() { ! "$@"; }
goes() { [ "$(curl -s -o /dev/null -w '%{redirect_url}' "$site${@:2}")" = "$site$1" ]; }
session() { curl -s -b "$tmp/$1" -c "$tmp/$1" "$site${@:2}"; }
sql() { PGPASSWORD=songstore psql -h localhost -U songstore songstore -qtA -v run=$run; }

check "home page" has "Welcome to the Song Store" /
check "store index" has "hello from index" /Store
sql <<< "INSERT INTO \"Admins\" (\"Name\", \"Password\") VALUES ('admin' || :'run', 'secret')"
check "Approve with a right admin leads to Index" goes /StoreManager /StoreManager/Approve -c "$tmp/admin" -d "user=admin$run&pass=secret"
check "Approve with a wrong one leads back to Option" goes /StoreManager/Option /StoreManager/Approve -d "user=admin$run&pass=wrong"
check "StoreManager without an admin leads to Option" goes /StoreManager/Option /StoreManager/Main
for page in "Home/About:The Song Store: find" "Home/Feedback:FeedbackSave" "Home/Register:/Home/ApproveReg" \
    "Home/RemoteRegister:/Home/doesUserNameExist" "Store/Details:Details" "StoreManager/Option:/StoreManager/Approve" \
    "StoreManager/Index:/StoreManager/DeleteCat" "StoreManager/Create:/StoreManager/Song" "StoreManager/Details:Details" \
    "StoreManager/Categories:/StoreManager/AddCategory"; do
    check "${page%%:*} page" has "${page#*:}" "/${page%%:*}"
done

# Admin
g=Genre$run a=Artist$run song=song$run.mp3
for name in Gone$run $g; do get /StoreManager/AddCategory -d "Name=$name" > /dev/null; done
gone=$(sql <<< "SELECT \"Id\" FROM \"Genres\" WHERE \"Name\" = 'Gone' || :'run'")
gid=$(sql <<< "SELECT \"Id\" FROM \"Genres\" WHERE \"Name\" = 'Genre' || :'run'")
check "AddCategory adds the genre, DeleteCat lists it" has "DeleteCategory/$gid\">$g<" /StoreManager/DeleteCat
check "Artist offers the genres by name" has "<option>$g</option>" /StoreManager/Artist
get /StoreManager/AddArtist -d "Name=$a&genre=$g" > /dev/null
check "AddArtist stores the genre's name" [ "$(sql <<< "SELECT \"Genre\" FROM \"Artists\" WHERE \"Name\" = 'Artist' || :'run'")" = $g ]
aid=$(sql <<< "SELECT \"Id\" FROM \"Artists\" WHERE \"Name\" = 'Artist' || :'run'")
check "Song offers the artists by id" has "value=\"$aid\">$a<" /StoreManager/Song
echo "song $run" > "$tmp/$song"
get /StoreManager/AddSong -F "file=@$tmp/$song" -F genre=$gid -F artist=$aid > /dev/null
check "AddSong stores the file" cmp -s src/Files/$song "$tmp/$song"
mkdir "$tmp/other" && echo other > "$tmp/other/$song" && echo page > "$tmp/page$run.aspx"
for f in "$tmp/other/$song" "$tmp/page$run.aspx"; do get /StoreManager/AddSong -F "file=@$f" -F genre=$gid -F artist=$aid > /dev/null; done
check "AddSong keeps the file of the same name" cmp -s src/Files/$song "$tmp/$song"
check "AddSong refuses a file that is not an mp3" [ ! -e src/Files/page$run.aspx ]
sid=$(sql <<< "SELECT \"Id\" FROM \"Stores\" WHERE \"Title\" = 'song' || :'run' || '.mp3'")
check "AddSong stores the song" [ "$(sql <<< "SELECT \"GenreId\", \"ArtistId\" FROM \"Stores\" WHERE \"Id\" = $sid")" = "$gid|$aid" ]
check "Main lists the songs" has "/StoreManager/Delete/$sid" /StoreManager/Main
check "Edit shows the song" has "value=\"$song\"" /StoreManager/Edit/$sid

# Public site
browse=$(get "/Store/Browse?search=$run")
check "Browse finds a genre by part of its name" grep -q "Home/Categories/$gid\">$g<" <<< "$browse"
check "Browse finds an artist by part of its name" grep -q "Home/Artists/$aid\">$a<" <<< "$browse"
check "Browse without search goes to Store/Index" goes /Store /Store/Browse
check "Categories lists the genre's songs" has "Play/$sid\">$song<" /Home/Categories/$gid
check "Categories leaves out other genres' songs" not has "Play/$sid\"" /Home/Categories/$gone
check "Artists lists the artist's songs" has "Play/$sid\">$song<" /Home/Artists/$aid
check "Play" has "<audio controls src=\"/Home/Download/$sid\">" /Home/Play/$sid
check "Download returns the file" cmp -s <(get /Home/Download/$sid) "$tmp/$song"
u=user$run
check "ApproveReg signs a new name in" goes / /Home/ApproveReg -d "Name=$u&Password=pw" -c "$tmp/reg"
check "the signed-in name shows" grep -q "Signed in as $u" <(session reg /)
check "ApproveReg sends an empty name back" goes /Home/Register /Home/ApproveReg -d "Name=&Password=pw"
check "ApproveReg sends a taken name back" goes /Home/Register /Home/ApproveReg -d "Name=$u&Password=pw"
session log /Home/ApproveLog -d "name1=$u&pass1=pw" > /dev/null
check "ApproveLog with the right password signs in" grep -q "Signed in as $u" <(session log /)
session bad /Home/ApproveLog -d "name1=$u&pass1=wrong" > /dev/null
check "ApproveLog with a wrong password does not" not grep -q "Signed in" <(session bad /)
check "CheckUserName: a taken name" [ "$(get "/Home/CheckUserName?username=$u")" = true ]
check "CheckUserName: a free name" [ "$(get "/Home/CheckUserName?username=free$run")" = false ]
check "doesUserNameExist: a free name" [ "$(get /Home/doesUserNameExist -d "name=free$run")" = true ]
check "doesUserNameExist: a taken name" [ "$(get /Home/doesUserNameExist -d "name=$u")" = false ]
session remote /Home/RemoteApproveReg -d "Name=remote$run&Password=pw" > /dev/null
check "RemoteApproveReg signs in" grep -q "Signed in as remote$run" <(session remote /)
get /Home/FeedbackSave -d "Name=fan$run&Feedback1=great" > /dev/null
fid=$(sql <<< "SELECT \"Id\" FROM \"Feedbacks\" WHERE \"Name\" = 'fan' || :'run' AND \"Feedback1\" = 'great'")
check "FeedbackSave stores the row" [ -n "$fid" ]

# Admin: changes and deletions
check "Feedback lists the rows" has "fan$run: great <a href=\"/StoreManager/DeleteSuggestion/$fid\"" /StoreManager/Feedback
get /StoreManager/DeleteSuggestion/$fid > /dev/null
check "DeleteSuggestion removes the row" [ "$(sql <<< "SELECT count(*) FROM \"Feedbacks\" WHERE \"Id\" = $fid")" = 0 ]
get /StoreManager/EditSong -d "Id=$sid&Title=renamed$run&GenreId=$gid&ArtistId=$aid" > /dev/null
check "EditSong changes the title" [ "$(sql <<< "SELECT \"Title\" FROM \"Stores\" WHERE \"Id\" = $sid")" = renamed$run ]
check "Delete asks" has "Delete renamed$run?" /StoreManager/Delete/$sid
get /StoreManager/DeleteAlbum -d "Id=$sid" > /dev/null
check "DeleteAlbum removes the song" [ "$(sql <<< "SELECT count(*) FROM \"Stores\" WHERE \"Id\" = $sid")" = 0 ]
get /StoreManager/DeleteCategory/$gone > /dev/null
check "DeleteCategory removes the genre" [ "$(sql <<< "SELECT count(*) FROM \"Genres\" WHERE \"Id\" = $gone")" = 0 ]

echo "$passed passed, $failed failed"
[ $failed -eq 0 ]
