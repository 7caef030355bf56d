<!-- The game server's like page (NaitoLike.php), shown by NaitoLike in the Facebook "like" mission; liking itself happens on Facebook. -->
<!doctype html>
<html><head><title>Like Naito Battle Clash</title></head>
<body><p>Like Naito Battle Clash on Facebook, then come back and claim your coins.</p></body></html>
