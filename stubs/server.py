#!/usr/bin/env python3
"""Stand-in for the web servers behind http://updates.example/ and http://community.example/.

The launcher uses it as its HTTP proxy (http_proxy=http://127.0.0.1:PORT), so its own addresses stay.
Every answer is computed from the data folder that it is given (--data):
  repository.json          the mods' flags, the mod sets and the servers of the index
  repository/<FolderName>/  each mod's real files: index.json lists them with size, MD5 and, for a
                            .pbo, the MD5 of each 1 MiB block; they are served as they are, with Range
  repository/.SELDAVO2/     the installer, SELDAVO2Installer.msi
  release/                  the release's files, listed with their MD5 in patchinfo.sellatra
  posts.json                the community posts, each naming its list (Events, Updates or SitReps)
Each request is written on stderr with its Range and status.
"""
import argparse
import hashlib
import json
import os
import struct
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote, urlsplit

BLOCK = 1024 * 1024


def md5(data):
    return hashlib.md5(data).hexdigest()


def files_under(folder):
    for root, _, names in os.walk(folder):
        for name in sorted(names):
            path = os.path.join(root, name)
            with open(path, "rb") as f:
                yield os.path.relpath(path, folder), f.read()


def index(data):
    with open(os.path.join(data, "repository.json")) as f:
        repo = json.load(f)
    for mod in repo["Mods"]:
        mod["Files"] = []
        for path, content in files_under(os.path.join(data, "repository", mod["FolderName"])):
            entry = {"Path": path.replace(os.sep, "/"), "Size": len(content), "MD5": md5(content)}
            if path.lower().endswith(".pbo"):
                entry["BlockMD5s"] = [md5(content[i:i + BLOCK]) for i in range(0, len(content), BLOCK)]
            mod["Files"].append(entry)
    return json.dumps(repo).encode()


def binary_string(text):
    """A string as .NET's BinaryWriter writes it: its UTF-8 length in 7-bit groups, then the bytes."""
    data, length, prefix = text.encode(), len(text.encode()), bytearray()
    while length >= 0x80:
        prefix.append(length & 0x7F | 0x80)
        length >>= 7
    prefix.append(length)
    return bytes(prefix) + data


def patchinfo(release):
    pairs = [(path.replace(os.sep, "\\"), md5(content)) for path, content in files_under(release)]
    return struct.pack("<i", len(pairs)) + b"".join(binary_string(f) + binary_string(h) for f, h in pairs)


def posts(data):
    intel = {"Events": [], "Updates": [], "SitReps": []}
    with open(os.path.join(data, "posts.json")) as f:
        for post in json.load(f):
            intel[post["List"]].append({"Name": post["Name"], "Date": post["Date"], "Slug": post["Slug"]})
    return json.dumps(intel).encode()


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        site, path, data = url.hostname, unquote(url.path), self.server.data
        if site == "community.example" and path == "/seldavo2.php":
            return self.answer(posts(data))
        if site != "updates.example" or not path.startswith("/repository/"):
            return self.send_error(404)
        if path == "/repository/index.json":
            return self.answer(index(data))
        if path == "/repository/.SELDAVO2/patchinfo.sellatra":
            return self.answer(patchinfo(os.path.join(data, "release")))
        file = os.path.join(data, "repository", *path[len("/repository/"):].split("/"))
        if not os.path.isfile(file):
            return self.send_error(404)
        with open(file, "rb") as f:
            content = f.read()
        ranged = self.headers.get("Range", "")
        if ranged.startswith("bytes="):
            first, last = ranged[len("bytes="):].split("-")
            last = min(int(last), len(content) - 1) if last else len(content) - 1
            self.answer(content[int(first):last + 1], 206, "bytes %s-%d/%d" % (first, last, len(content)))
        else:
            self.answer(content)

    def answer(self, body, status=200, content_range=None):
        self.send_response(status)
        self.send_header("Content-Length", str(len(body)))
        if content_range:
            self.send_header("Content-Range", content_range)
        self.end_headers()
        self.wfile.write(body)

    def log_request(self, code="-", size="-"):
        sys.stderr.write("%s %s Range:%s %s\n" % (self.command, self.path, self.headers.get("Range", "-"), code))
        sys.stderr.flush()


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--data", required=True)
    parser.add_argument("--port", type=int, default=8731)
    args = parser.parse_args()
    server = ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    server.data = args.data
    print("listening on 127.0.0.1:%d" % args.port, file=sys.stderr, flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
