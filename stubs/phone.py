#!/usr/bin/env python3
"""Stand-in Android phone: not a real device. It speaks the device end of the ADB protocol on
127.0.0.1:5555, where Debian's adb server finds it as emulator-5554, and answers the shell
commands that QuateTor sends from a JSON state file (stubs/phone.json is an example), which it
reads before and writes after each command. Usage: phone.py STATE.json"""
import json, socket, struct, sys, threading, zlib

STATE = sys.argv[1]
CNXN, OPEN, OKAY, WRTE, CLSE = (struct.unpack('<I', c)[0] for c in (b'CNXN', b'OPEN', b'OKAY', b'WRTE', b'CLSE'))
lock = threading.Lock()


def full(pkg, cls):
    return pkg + cls if cls.startswith('.') else cls


def run(s, cmd):
    """Android's output for one shell command; changes s as the phone would."""
    args = cmd.split()
    pkgs = s['packages']
    enabled = [p for p in pkgs if p not in s['disabled']]
    if cmd == 'getprop ro.product.manufacturer':
        return s['manufacturer'] + '\n'
    if cmd == 'dumpsys account':
        out = 'User UserInfo{0:Owner:13} running:\n  Accounts: %d\n' % len(s['accounts'])
        out += ''.join('    Account {name=%s, type=%s}\n' % (a['name'], a['type']) for a in s['accounts'])
        auth = sorted({(a['type'], a['package']) for a in s['accounts'] if a['package'] in enabled})
        out += '\n  RegisteredServicesCache: %d services\n' % len(auth)
        return out + ''.join('    ServiceInfo: AuthenticatorDescription {type=%s}, ComponentInfo{%s/%s.Authenticator}, uid %d\n'
                             % (t, p, p, 10000 + list(pkgs).index(p)) for t, p in auth)
    if cmd == 'pm list packages':
        return ''.join('package:%s\n' % p for p in pkgs)
    if cmd == 'dumpsys device_policy':
        owner = s['owner']
        return 'Current Device Policy Manager state:\n' + (
            'Device Owner: \n  admin=ComponentInfo{%s}\n' % owner if owner else '')
    pkg = args[-1] if args else ''
    info = pkgs.get(pkg)
    if args[:2] == ['dumpsys', 'package'] and len(args) == 3:
        if info is None:
            return 'Unable to find package: %s\n' % pkg
        tag = '%07x' % (zlib.crc32(pkg.encode()) & 0xfffffff)
        out = 'Receiver Resolver Table:\n  Non-Data Actions:\n'
        if info.get('admin'):
            out += '      android.app.action.DEVICE_ADMIN_ENABLED:\n        %s %s/%s filter %s\n' % (tag, pkg, info['admin'], tag[::-1])
        return out + '\nPackages:\n  Package [%s] (%s):\n    versionCode=%d minSdk=21 targetSdk=28\n' % (pkg, tag, info['versionCode'])
    if args[:1] == ['pm'] and len(args) > 2 and args[1] in ('disable-user', 'enable', 'uninstall'):
        if info is None:
            return 'Error: java.lang.IllegalArgumentException: Unknown package: %s\n' % pkg
        if args[1] == 'uninstall':
            if 'uninstall' in info.get('refuses', []):
                return 'Failure [DELETE_FAILED_INTERNAL_ERROR]\n'
            del pkgs[pkg]
            s['accounts'] = [a for a in s['accounts'] if a['package'] != pkg]
            return 'Success\n'
        if args[1] == 'disable-user' and 'disable-user' in info.get('refuses', []):
            return 'Error: java.lang.IllegalArgumentException: Cannot disable a protected package: %s\n' % pkg
        s['disabled'] = [p for p in s['disabled'] if p != pkg] + ([pkg] if args[1] == 'disable-user' else [])
        return 'Package %s new state: %s\n' % (pkg, 'disabled-user' if args[1] == 'disable-user' else 'enabled')
    if args[:2] == ['dpm', 'set-device-owner'] and len(args) == 3:
        name, _, cls = args[2].partition('/')
        info = pkgs.get(name)
        if info is None or not info.get('admin') or full(name, cls) != full(name, info['admin']):
            return 'java.lang.IllegalArgumentException: Unknown admin: ComponentInfo{%s}\n' % args[2]
        if s['owner']:
            return 'java.lang.IllegalStateException: Trying to set the device owner, but device owner is already set.\n'
        if any(a['package'] in enabled for a in s['accounts']):
            return ('java.lang.IllegalStateException: Not allowed to set the device owner because there are '
                    'already some accounts on the device\n')
        s['owner'] = '%s/%s' % (name, full(name, cls))
        return 'Success: Device owner set to package ComponentInfo{%s}\n' % s['owner']
    return '/system/bin/sh: %s: not found\n' % (args[0] if args else '')


def shell(cmd):
    with lock:
        with open(STATE) as f:
            s = json.load(f)
        out = run(s, cmd)
        with open(STATE, 'w') as f:
            json.dump(s, f, indent=1)
    return out.encode()


def send(conn, cmd, a0, a1, data=b''):
    conn.sendall(struct.pack('<6I', cmd, a0, a1, len(data), sum(data), cmd ^ 0xffffffff) + data)


def recv(conn):
    head = b''
    while len(head) < 24:
        part = conn.recv(24 - len(head))
        if not part:
            raise EOFError
        head += part
    cmd, a0, a1, n = struct.unpack('<4I', head[:16])
    data = b''
    while len(data) < n:
        part = conn.recv(n - len(data))
        if not part:
            raise EOFError
        data += part
    return cmd, a0, a1, data


def serve(conn):
    """One adb server connection: CNXN, then each OPEN of shell:CMD runs CMD and streams its output."""
    with open(STATE) as f:
        s = json.load(f)
    banner = 'device::ro.product.name=%s;ro.product.model=%s;ro.product.device=%s;features=cmd' % (
        s['name'], s['model'], s['device'])
    streams, next_id = {}, 1
    try:
        while True:
            cmd, a0, a1, data = recv(conn)
            if cmd == CNXN:
                send(conn, CNXN, 0x01000000, 4096, banner.encode())
            elif cmd == OPEN:
                service = data.rstrip(b'\0').decode()
                if not service.startswith('shell:'):
                    send(conn, CLSE, 0, a0)
                    continue
                out = shell(service[6:])
                streams[next_id] = [out[i:i + 4096] for i in range(0, len(out), 4096)]
                send(conn, OKAY, next_id, a0)
                a1, next_id = next_id, next_id + 1
                cmd = OKAY
            if cmd == OKAY and a1 in streams:
                if streams[a1]:
                    send(conn, WRTE, a1, a0, streams[a1].pop(0))
                else:
                    del streams[a1]
                    send(conn, CLSE, a1, a0)
    except (EOFError, OSError):
        conn.close()


listener = socket.create_server(('127.0.0.1', 5555))
while True:
    threading.Thread(target=serve, args=(listener.accept()[0],), daemon=True).start()
