<!-- The game server's like page (NaitoLike.php), shown by NaitoLike in the Facebook "like" mission; liking itself happens on Facebook. -->
<!doctype html>
<html><head><title>Like</title></head>
<body><p>Like the game's page on Facebook, then come back and claim your coins.</p></body></html>
