#!/usr/bin/env python3
"""Stand-in for the retired Spotify metadata web service that ZallaRia.Spotify calls.

Serves search/1/artist|album|track?q=...&page=... and lookup/1/?uri=...&extras=... on 127.0.0.1,
computing each XML reply from catalog.json beside this file.
Usage: python3 stubs/spotify_stub.py [port]    (default 8765, the port in App.config)
"""
import json
import os
import re
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit
from xml.sax.saxutils import escape, quoteattr

PAGE_SIZE = 100
FIELD = re.compile(r"\b(artist|album|track):", re.I)

with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "catalog.json"), encoding="utf-8") as f:
    CATALOG = json.load(f)
ARTISTS = {a["href"]: a for a in CATALOG["artists"]}
ALBUMS = {a["href"]: a for a in CATALOG["albums"]}
TRACKS = {t["href"]: t for t in CATALOG["tracks"]}


def el(name, value):
    return "<%s>%s</%s>" % (name, escape(str(value)), name)


def artist_xml(artist, inner=""):
    return "<artist href=%s>%s%s%s</artist>" % (
        quoteattr(artist["href"]), el("name", artist["name"]), el("popularity", artist["popularity"]), inner)


def album_xml(album, inner=""):
    ids = "".join("<id type=%s>%s</id>" % (quoteattr(i["type"]), escape(i["value"])) for i in album["ids"])
    return "<album href=%s>%s%s%s%s<availability>%s</availability>%s%s</album>" % (
        quoteattr(album["href"]), el("name", album["name"]), artist_xml(ARTISTS[album["artist"]]),
        el("released", album["released"]), ids, el("territories", album["territories"]),
        el("popularity", album["popularity"]), inner)


def track_xml(track):
    album = ALBUMS[track["album"]]
    return "<track href=%s>%s%s%s<id type=\"isrc\">%s</id>%s%s%s%s%s</track>" % (
        quoteattr(track["href"]), el("name", track["name"]),
        "".join(artist_xml(ARTISTS[a]) for a in track["artists"]), album_xml(album), escape(track["isrc"]),
        el("disc-number", track["disc"]), el("track-number", track["track"]), el("length", track["length"]),
        el("popularity", track["popularity"]), el("available", "true" if album["territories"] else "false"))


def fields(kind, item):
    """The searchable names of an item, by field filter."""
    if kind == "artist":
        return {"artist": [item["name"]]}
    if kind == "album":
        return {"album": [item["name"]], "artist": [ARTISTS[item["artist"]]["name"]]}
    return {"track": [item["name"]], "artist": [ARTISTS[a]["name"] for a in item["artists"]],
            "album": [ALBUMS[item["album"]]["name"]]}


def matches(query, kind, item):
    """Field filters (artist:A track:T) match within that field, plain words anywhere; case is ignored."""
    parts = FIELD.split(query)
    names = fields(kind, item)
    for i in range(1, len(parts), 2):
        wanted = parts[i + 1].strip().lower()
        if not any(wanted in name.lower() for name in names.get(parts[i].lower(), [])):
            return False
    everything = " ".join(n for values in names.values() for n in values).lower()
    return all(word in everything for word in parts[0].lower().split())


def search(kind, query, page):
    items = [i for i in CATALOG[kind + "s"] if matches(query, kind, i)]
    start = (page - 1) * PAGE_SIZE
    xml = {"artist": artist_xml, "album": album_xml, "track": track_xml}[kind]
    return "<%ss>%s%s%s%s</%ss>" % (
        kind, el("totalResults", len(items)), el("startIndex", start), el("itemsPerPage", PAGE_SIZE),
        "".join(xml(i) for i in items[start:start + PAGE_SIZE]), kind)


def lookup(uri, extras):
    """The item itself; extras album/albumdetail add an artist's albums, track/trackdetail an album's tracks."""
    if uri in ARTISTS:
        inner = ""
        if extras in ("album", "albumdetail"):
            inner = "<albums>%s</albums>" % "".join(album_xml(a) for a in CATALOG["albums"] if a["artist"] == uri)
        return artist_xml(ARTISTS[uri], inner)
    if uri in ALBUMS:
        inner = ""
        if extras in ("track", "trackdetail"):
            inner = "<tracks>%s</tracks>" % "".join(track_xml(t) for t in CATALOG["tracks"] if t["album"] == uri)
        return album_xml(ALBUMS[uri], inner)
    if uri in TRACKS:
        return track_xml(TRACKS[uri])
    return None


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        args = {k: v[0] for k, v in parse_qs(url.query, keep_blank_values=True).items()}
        search_path = re.fullmatch(r"/search/1/(artist|album|track)", url.path)
        body = None
        if search_path and "q" in args:
            page = int(args["page"]) if args.get("page", "").isdigit() and int(args["page"]) > 0 else 1
            body = search(search_path.group(1), args["q"], page)
        elif url.path == "/lookup/1/" and "uri" in args:
            body = lookup(args["uri"], args.get("extras", "").lower())
            if body is None:
                return self.send_error(404, "No item with uri %s" % args["uri"])
        else:
            return self.send_error(400, "Expected search/1/artist|album|track?q= or lookup/1/?uri=")
        data = ('<?xml version="1.0" encoding="utf-8"?>\n' + body).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8765
    print("Spotify web service stand-in on http://127.0.0.1:%d/" % port, flush=True)
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
