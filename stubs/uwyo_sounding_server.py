#!/usr/bin/env python3
"""Stand-in for the University of Wyoming upper-air sounding server, the page that
UWYOSoundingWindData reaches through DataServers.UWYOSoundingDataURL.

It answers the request that BuildSoundingRequest makes (YEAR, MONTH, FROM and TO as DDHH, STNM)
with a page in the TEXT:LIST layout. The rows are computed, not stored: pressure levels with
heights and temperatures from the standard atmosphere, and winds worked out from the station
number, day and hour. A date and hour later than now gets the "Can't get" line that the real
server gives when it holds no observation.

Usage: python3 stubs/uwyo_sounding_server.py PORT   (listens on 127.0.0.1)
"""
import math
import sys
from datetime import datetime, timezone
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlparse

LEVELS = [1000, 925, 850, 700, 500, 400, 300, 250, 200, 150, 100, 70, 50, 30, 20, 10]
MONTHS = "Jan Feb Mar Apr May Jun Jul Aug Sep Oct Nov Dec".split()
DASHES = "-" * 77


def standard_atmosphere(p):
    """Height [m] and temperature [C] of the pressure level p [hPa] in the standard atmosphere."""
    if p >= 226.32:
        h = 44330.8 * (1 - (p / 1013.25) ** 0.190263)
        return h, 15 - 0.0065 * h
    if p >= 54.749:
        return 11000 + 6341.62 * math.log(226.32 / p), -56.5
    h = 20000 + 216650 * ((p / 54.749) ** -0.029271 - 1)
    return h, -56.5 + 0.001 * (h - 20000)


def row(p, station, day, hour):
    h, t = standard_atmosphere(p)
    rh = max(5.0, 80 - 0.006 * h)
    gamma = math.log(rh / 100) + 17.62 * t / (243.12 + t)
    td = 243.12 * gamma / (17.62 - gamma)
    e = 6.112 * math.exp(17.62 * td / (243.12 + td))
    w = 0.622 * e / (p - e)  # [kg/kg]
    tk = t + 273.15
    thta = tk * (1000 / p) ** 0.2857
    # The wind turns with height and peaks in a jet near 11 km; station, day and hour shift both.
    seed = station * 31 + day * 7 + hour
    direction = round((seed * 37 + h / 150) % 360)
    speed = round(5 + seed % 15 + 60 * math.exp(-((h - 11000) / 5000) ** 2))
    return "%7.1f%7.0f%7.1f%7.1f%7.0f%7.2f%7d%7d%7.1f%7.1f%7.1f" % (
        p, h, t, td, rh, w * 1000, direction, speed, thta, thta * math.exp(2491 * w / tk), thta * (1 + 0.61 * w))


def page(query):
    q = {k: v[0] for k, v in parse_qs(query).items()}
    station, year, month = int(q["STNM"]), int(q["YEAR"]), int(q["MONTH"])
    day, hour = int(q["FROM"][:2]), int(q["FROM"][2:])
    title = "%d Observations at %02dZ %02d %s %d" % (station, hour, day, MONTHS[month - 1], year)
    head = "<HTML>\n<TITLE>University of Wyoming - Radiosonde Data</TITLE>\n<BODY BGCOLOR=\"white\">\n"
    if datetime(year, month, day, hour, tzinfo=timezone.utc) > datetime.now(timezone.utc):
        return head + "<P>Can't get %s.</P>\n</BODY></HTML>\n" % title
    lines = ["<H2>%s</H2>" % title, "<PRE>", DASHES,
             "   PRES   HGHT   TEMP   DWPT   RELH   MIXR   DRCT   SKNT   THTA   THTE   THTV",
             "    hPa     m      C      C      %    g/kg    deg   knot     K      K      K ", DASHES]
    lines += [row(p, station, day, hour) for p in LEVELS]
    return head + "\n".join(lines) + "\n</PRE>\n</BODY></HTML>\n"


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        try:
            body = page(urlparse(self.path).query).encode()
        except (KeyError, ValueError, IndexError):
            self.send_error(400, "Bad sounding request")
            return
        self.send_response(200)
        self.send_header("Content-Type", "text/html")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
