#!/usr/bin/env python3
"""Stand-in for SQL Server (it can't be had here): a small TDS 7.4 server for System.Data.SqlClient.

PRELOGIN (no encryption), LOGIN7 against the logins given, SQL batches and sp_executesql RPCs.
Each database is a SQLite file in the data folder; the list of databases is the database
attached as schema `sys`, table `databases(name)`, so `sys.databases` can be queried as on the
real server. With --instance it also answers SSRP on UDP 1434 with its TCP port.

    tds_server.py --port 14330 --login sa:Secret1 --data ./sqldata [--instance Ixmerix]
"""
import argparse
import os
import re
import socket
import socketserver
import sqlite3
import struct
import threading

PACKET = 4096
COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])  # SQL_Latin1_General_CP1_CI_AS
DONE_MORE, DONE_ERROR, DONE_COUNT, DONE_ATTN = 0x01, 0x02, 0x10, 0x20
CREATE_DB = re.compile(r"^\s*CREATE\s+DATABASE\s+\[?(\w+)\]?", re.I)
ARGS = None


def b_varchar(s):
    data = s.encode("utf-16-le")
    return bytes([len(s)]) + data


def us_varchar(s):
    return struct.pack("<H", len(s)) + s.encode("utf-16-le")


def token(kind, body):
    return bytes([kind]) + struct.pack("<H", len(body)) + body


def envchange(kind, new, old=""):
    if kind == 7:
        return token(0xE3, bytes([kind, len(new)]) + new + b"\x00")
    return token(0xE3, bytes([kind]) + b_varchar(new) + b_varchar(old))


def message(kind, number, text, severity, state=1):
    body = struct.pack("<iBB", number, state, severity) + us_varchar(text)
    body += b_varchar("TDS-STANDIN") + b_varchar("") + struct.pack("<i", 1)
    return token(kind, body)


def done(status, count=0, kind=0xFD, command=0):
    return bytes([kind]) + struct.pack("<HHQ", status, command, count)


class SqlError(Exception):
    def __init__(self, number, text, severity=16):
        super().__init__(text)
        self.number, self.text, self.severity = number, text, severity


class Reader:
    def __init__(self, data, pos=0):
        self.data, self.pos = data, pos

    def take(self, n):
        chunk = self.data[self.pos:self.pos + n]
        self.pos += n
        return chunk

    def unpack(self, fmt):
        return struct.unpack(fmt, self.take(struct.calcsize(fmt)))[0]

    def text(self, chars):
        return self.take(chars * 2).decode("utf-16-le")


def read_value(r):
    """Reads TYPE_INFO and the value of one RPC parameter."""
    kind = r.unpack("B")
    if kind in (0x26, 0x68, 0x6D, 0x6E):  # INTN, BITN, FLTN, MONEYN
        r.take(1)
        size = r.unpack("B")
        raw = r.take(size)
        if size == 0:
            return None
        if kind == 0x6D:
            return struct.unpack("<f" if size == 4 else "<d", raw)[0]
        return int.from_bytes(raw, "little", signed=kind != 0x68)
    if kind in (0x30, 0x34, 0x38, 0x7F, 0x32):  # INT1, INT2, INT4, INT8, BIT
        size = {0x30: 1, 0x34: 2, 0x38: 4, 0x7F: 8, 0x32: 1}[kind]
        return int.from_bytes(r.take(size), "little", signed=kind not in (0x30, 0x32))
    if kind in (0xE7, 0xEF, 0xA7, 0xAF, 0xA5, 0xAD):  # (N)VARCHAR, (N)CHAR, VARBINARY, BINARY
        maxlen = r.unpack("<H")
        if kind not in (0xA5, 0xAD):
            r.take(5)
        if maxlen == 0xFFFF:
            total = r.unpack("<Q")
            if total == 0xFFFFFFFFFFFFFFFF:
                return None
            raw = b""
            while True:
                size = r.unpack("<I")
                if size == 0:
                    break
                raw += r.take(size)
        else:
            size = r.unpack("<H")
            if size == 0xFFFF:
                return None
            raw = r.take(size)
        if kind in (0xA5, 0xAD):
            return raw
        return raw.decode("utf-16-le" if kind in (0xE7, 0xEF) else "cp1252")
    raise SqlError(8016, "Unsupported parameter type 0x%02X." % kind)


def statements(sql):
    """Splits a batch into the statements SQLite takes one at a time."""
    start = 0
    for i, ch in enumerate(sql):
        if ch == ";" and sqlite3.complete_statement(sql[start:i + 1]):
            yield sql[start:i + 1]
            start = i + 1
    if sql[start:].strip():
        yield sql[start:]


def column_type(values):
    """COLMETADATA type of a column from its values, and a function that writes one value."""
    present = [v for v in values if v is not None]
    if present and all(isinstance(v, int) for v in present):
        size = 4 if all(-2 ** 31 <= v < 2 ** 31 for v in present) else 8
        return bytes([0x26, size]), lambda v: b"\x00" if v is None else bytes([size]) + v.to_bytes(size, "little", signed=True)
    if present and all(isinstance(v, (int, float)) for v in present):
        return bytes([0x6D, 8]), lambda v: b"\x00" if v is None else b"\x08" + struct.pack("<d", v)
    if present and all(isinstance(v, bytes) for v in present):
        return b"\xA5\xFF\xFF", plp
    return b"\xE7\xFF\xFF" + COLLATION, lambda v: plp(None if v is None else str(v).encode("utf-16-le"))


def plp(raw):
    if raw is None:
        return b"\xFF" * 8
    return struct.pack("<QI", len(raw), len(raw)) + raw + b"\x00\x00\x00\x00" if raw else struct.pack("<QI", 0, 0)


class Session(socketserver.BaseRequestHandler):
    def handle(self):
        self.db = None
        self.database = None
        while True:
            kind, status, payload = self.receive()
            if kind is None:
                break
            try:
                if kind == 0x12:
                    self.prelogin()
                elif kind == 0x10:
                    if not self.login(payload):
                        break
                elif status & 0x08 and self.login_database != self.database:
                    self.use(self.login_database)  # a pooled connection is reset to its login database
                if kind == 0x01:
                    self.send(self.batch(payload[struct.unpack("<I", payload[:4])[0]:].decode("utf-16-le")))
                elif kind == 0x03:
                    self.send(self.rpc(payload))
                elif kind == 0x06:
                    self.send(done(DONE_ATTN))
                elif kind == 0x0E:
                    self.send(done(0))
            except (sqlite3.Error, SqlError) as ex:
                self.send(self.error(ex) + done(DONE_ERROR))

    def receive(self):
        kind, status, payload = None, 0, b""
        while True:
            header = self.exact(8)
            if header is None:
                return None, 0, b""
            kind, status, length = header[0], header[1], struct.unpack(">H", header[2:4])[0]
            payload += self.exact(length - 8) or b""
            if status & 0x01:
                return kind, status, payload

    def exact(self, n):
        data = b""
        while len(data) < n:
            chunk = self.request.recv(n - len(data))
            if not chunk:
                return None
            data += chunk
        return data

    def send(self, data, kind=0x04):
        for i in range(0, max(len(data), 1), PACKET - 8):
            chunk = data[i:i + PACKET - 8]
            last = i + PACKET - 8 >= len(data)
            self.request.sendall(struct.pack(">BBHHBB", kind, 1 if last else 0, len(chunk) + 8, 0, 1, 0) + chunk)

    def prelogin(self):
        options = [(0x00, bytes([16, 0, 0x03, 0xE8, 0, 0])), (0x01, b"\x02"), (0x02, b"\x00"), (0x04, b"\x00")]
        offset, head, body = 5 * len(options) + 1, b"", b""
        for kind, data in options:
            head += struct.pack(">BHH", kind, offset + len(body), len(data))
            body += data
        self.send(head + b"\xFF" + body)

    def login(self, payload):
        r = Reader(payload, 36)
        fields = [struct.unpack("<HH", r.take(4)) for _ in range(9)]

        def field(i):
            offset, chars = fields[i]
            return payload[offset:offset + chars * 2]

        user = field(1).decode("utf-16-le")
        password = bytes((((b ^ 0xA5) << 4) & 0xF0) | ((b ^ 0xA5) >> 4) for b in field(2)).decode("utf-16-le")
        database = field(8).decode("utf-16-le") or "master"
        if ARGS.logins.get(user) != password:
            self.send(message(0xAA, 18456, "Login failed for user '%s'." % user, 14) + done(DONE_ERROR))
            return False
        try:
            self.use(database)
        except SqlError as ex:
            self.send(self.error(ex) + message(0xAA, 18456, "Login failed for user '%s'." % user, 14) + done(DONE_ERROR))
            return False
        self.login_database = database
        ack = b"\x01" + bytes([0x74, 0, 0, 4]) + b_varchar("Microsoft SQL Server") + bytes([16, 0, 0x03, 0xE8])
        self.send(envchange(1, database, "master") + envchange(7, COLLATION) + envchange(2, "us_english")
                  + envchange(4, str(PACKET), str(PACKET)) + token(0xAD, ack) + done(0))
        return True

    def use(self, database):
        if database.lower() != "master" and not self.exists(database):
            raise SqlError(4060, 'Cannot open database "%s" requested by the login. The login failed.' % database, 11)
        if self.db is not None:
            self.db.close()
        self.db = sqlite3.connect(self.path(database), isolation_level=None)
        self.db.execute("ATTACH DATABASE ? AS sys", (self.path("sys"),))
        self.db.execute("CREATE TABLE IF NOT EXISTS sys.databases (name TEXT PRIMARY KEY COLLATE NOCASE)")
        self.db.execute("INSERT OR IGNORE INTO sys.databases (name) VALUES ('master')")
        self.database = database

    def exists(self, name):
        with sqlite3.connect(self.path("sys")) as db:
            try:
                return db.execute("SELECT 1 FROM databases WHERE name = ?", (name,)).fetchone() is not None
            except sqlite3.OperationalError:
                return False

    @staticmethod
    def path(name):
        return os.path.join(ARGS.data, name.lower() + ".sqlite")

    @staticmethod
    def error(ex):
        if isinstance(ex, SqlError):
            return message(0xAA, ex.number, ex.text, ex.severity)
        return message(0xAA, 102, str(ex), 15)

    def batch(self, sql, params=None, kind=0xFD):
        """Runs every statement: its results and a DONE token each, the batch's last one final."""
        results = [self.statement(s, params or {}) for s in statements(sql)] or [(b"", 0, 0)]
        out = b""
        for i, (body, status, count) in enumerate(results):
            final = kind == 0xFD and i == len(results) - 1
            out += body + done(status if final else status | DONE_MORE, count, kind, 0xC1 if body else 0)
        return out

    def statement(self, sql, params):
        match = CREATE_DB.match(sql)
        if match:
            name = match.group(1)
            if self.exists(name) or name.lower() == "master":
                raise SqlError(1801, "Database '%s' already exists. Choose a different database name." % name)
            sqlite3.connect(self.path(name)).close()
            self.db.execute("INSERT INTO sys.databases (name) VALUES (?)", (name,))
            return b"", 0, 0
        cursor = self.db.execute(sql, params)
        if cursor.description is None:
            return b"", (DONE_COUNT if cursor.rowcount >= 0 else 0), max(cursor.rowcount, 0)
        rows = cursor.fetchall()
        out = struct.pack("<BH", 0x81, len(cursor.description))
        writers = []
        for i, column in enumerate(cursor.description):
            type_info, writer = column_type([row[i] for row in rows])
            out += struct.pack("<IH", 0, 0x09) + type_info + b_varchar(column[0] or "")
            writers.append(writer)
        for row in rows:
            out += b"\xD1" + b"".join(w(v) for w, v in zip(writers, row))
        return out, DONE_COUNT, len(rows)

    def rpc(self, payload):
        r = Reader(payload, struct.unpack("<I", payload[:4])[0])
        name_length = r.unpack("<H")
        proc = r.unpack("<H") if name_length == 0xFFFF else r.text(name_length)
        r.take(2)
        values = []
        while r.pos < len(payload) and payload[r.pos] not in (0x80, 0xFF, 0xFE):
            name = r.text(r.unpack("B"))
            r.take(1)
            values.append((name.lstrip("@"), read_value(r)))
        if proc not in (10, "sp_executesql"):
            raise SqlError(2812, "Could not find stored procedure '%s'." % proc)
        try:
            out = self.batch(values[0][1], dict(values[2:]), 0xFF)
        except (sqlite3.Error, SqlError) as ex:
            return self.error(ex) + done(DONE_ERROR, 0, 0xFE)
        return out + b"\x79" + struct.pack("<i", 0) + done(0, 0, 0xFE)


class Browser(socketserver.BaseRequestHandler):
    """SSRP: answers a request for this instance (or for all instances) with its TCP port."""

    def handle(self):
        data, sock = self.request
        name = data[1:].split(b"\x00")[0].decode("ascii", "replace")
        if data[:1] in (b"\x02", b"\x03") or (data[:1] == b"\x04" and name.lower() == ARGS.instance.lower()):
            text = "ServerName;%s;InstanceName;%s;IsClustered;No;Version;16.0.1000.6;tcp;%d;;" % (
                socket.gethostname(), ARGS.instance, ARGS.port)
            sock.sendto(b"\x05" + struct.pack("<H", len(text)) + text.encode("ascii"), self.client_address)


class TcpServer(socketserver.ThreadingTCPServer):
    daemon_threads = True
    allow_reuse_address = True


class TcpServer6(TcpServer):
    address_family = socket.AF_INET6


class UdpServer6(socketserver.UDPServer):
    address_family = socket.AF_INET6


def main():
    global ARGS
    parser = argparse.ArgumentParser(description="SQL Server stand-in (TDS over SQLite)")
    parser.add_argument("--port", type=int, required=True)
    parser.add_argument("--login", action="append", default=[], help="user:password")
    parser.add_argument("--data", required=True, help="folder of the database files")
    parser.add_argument("--instance", help="named instance answered over SSRP on UDP 1434")
    ARGS = parser.parse_args()
    ARGS.logins = dict(item.split(":", 1) for item in ARGS.login)
    os.makedirs(ARGS.data, exist_ok=True)
    servers = [TcpServer(("127.0.0.1", ARGS.port), Session)]
    if ARGS.instance:
        servers.append(socketserver.UDPServer(("127.0.0.1", 1434), Browser))
    if socket.has_ipv6:
        try:
            servers.append(TcpServer6(("::1", ARGS.port), Session))
            if ARGS.instance:
                servers.append(UdpServer6(("::1", 1434), Browser))
        except OSError:
            pass
    for server in servers[1:]:
        threading.Thread(target=server.serve_forever, daemon=True).start()
    print("SQL Server stand-in listening on port %d" % ARGS.port, flush=True)
    servers[0].serve_forever()


if __name__ == "__main__":
    main()
