#!/usr/bin/env python3
"""Stand-in for the MDB interface board (a device): opens a pseudo-terminal, prints its path, and
answers the commands of 006's MDBinterfaceMessageSender as the board would (reply character, then
the frame the Frame_* classes parse), from state it keeps (coins, tubes, acceptance, session).

Commands on stdin push what the devices would do on their own, or change the board:
  coin N        a coin of type N deposited in its tube (coin acceptor poll frame)
  door 0|1      the door closed / opened            card ID     a card read by the interface
  session F     a cashless session begins with funds F (cents)
  busy [N] / unknown  the next (N) command(s) answered BUSY / the next unknown command
  unplug AA / plug AA   the device at address AA (hex) answers "not connected" / answers again
"""
import os, sys, threading, tty

ACK, NACK, NOTCONN, UNKNOWN, BUSY = "*", "!", "-", "?", "."
CREDITS = [5, 10, 20, 50, 100, 200]          # coin credits in units of the coin scale
state = {"tubes": [10, 10, 8, 6, 4, 2] + [0] * 10, "coins": True, "bills": False,
         "cashless": False, "funds": 0, "busy": 0, "unknown": False, "unplugged": set(), "door": 0}
lock = threading.Lock()
master, slave = os.openpty()
tty.setraw(slave)


def frame(addr, typ, data=""):
    body = "%02X%02X%s" % (addr, typ, data)
    return "$%s%02X#" % (body, sum(body.encode()) & 0xFF)


def text(s):
    return "".join("%02X" % ord(c) for c in s)


def send(s):
    with lock:
        os.write(master, s.encode())


def tubes():
    full = sum(1 << i for i, q in enumerate(state["tubes"]) if q >= 50)
    return "%04X" % full + "".join("%02X" % q for q in state["tubes"])


def answer(addr, cmd, data):
    """Reply frames of a command the board acknowledged."""
    if addr == 0x08:
        if cmd == 0x01:
            return [frame(0x08, 0x09, "03" + "1978" + "05" + "02" + "003F" + "".join("%02X" % c for c in CREDITS))]
        if cmd == 0x02:
            return [frame(0x08, 0x0F, "00" + text("QBL") + text("000000000042") + text("COINCHANGER") + "0102" + "00000000")]
        if cmd == 0x03:
            return [frame(0x08, 0x0A, tubes())]
        if cmd in (0x04, 0x05):
            state["coins"] = cmd == 0x04
            return [frame(0x08, 0x0C, "01" if state["coins"] else "00")]
        if cmd == 0x06:
            i = int(data[:2] or "0", 16)
            state["tubes"][i] = max(0, state["tubes"][i] - 1)
        if cmd == 0x07:
            left, paid = int(data or "0", 16), [0] * 16
            for i in sorted(range(len(CREDITS)), key=lambda i: -CREDITS[i]):
                while left >= CREDITS[i] and state["tubes"][i] > paid[i]:
                    left -= CREDITS[i]; paid[i] += 1
            for i, n in enumerate(paid):
                state["tubes"][i] -= n
            return [frame(0x08, 0x0F, "04%02X" % (int(data or "0", 16) - left)),
                    frame(0x08, 0x0F, "03" + "".join("%02X" % n for n in paid[:len(CREDITS)]))]
    if addr == 0x30:
        if cmd == 0x01:
            return [frame(0x30, 0x31, "02" + "1978" + "0064" + "02" + "01F4" + "0000" + "FF" + "05" + "0A" + "14")]
        if cmd in (0x03, 0x04):
            state["bills"] = cmd == 0x03
            return [frame(0x30, 0x34, "01" if state["bills"] else "00")]
    if addr == 0x10:
        if cmd == 0x01:
            return [frame(0x10, 0x11, "00" + "00" + "02" + "1978" + "01" + "02" + "05" + "00")]
        if cmd in (0x03, 0x04):
            state["cashless"] = cmd == 0x03
        if cmd == 0x07:
            state["funds"] += int(data, 16)
            return [frame(0x10, 0x12, "0D")]
        if cmd == 0x08:
            value = int(data[:4], 16)
            if state["cashless"] and value <= state["funds"]:
                state["funds"] -= value
                return [frame(0x10, 0x12, "05%04X" % value)]
            return [frame(0x10, 0x12, "06")]
        if cmd == 0x05:
            return [frame(0x10, 0x13, "04")]
    if addr == 0x00:
        if cmd == 0x01:
            return [frame(0x00, 0x01, text("MDBIF 2.1"))]
        if cmd == 0x02:
            on = lambda a: "00" if a in state["unplugged"] else "01"
            return [frame(0x00, 0x02, on(0x08) + "00" + "00" + ("01" if state["coins"] else "00")
                          + on(0x10) + "00" + "00" + ("01" if state["cashless"] else "00")
                          + on(0x30) + "00" + "00" + ("01" if state["bills"] else "00"))]
    return []


KNOWN = {0x08: range(0, 9), 0x30: range(0, 5), 0x10: range(0, 10), 0x00: range(0, 5)}


def command(msg):
    body, check = msg[1:-3], msg[-3:-1]
    if "%02X" % (sum(body.encode()) & 0xFF) != check.upper():
        return send(NACK)
    addr, cmd, data = int(body[0:2], 16), int(body[2:4], 16), body[4:]
    if addr not in KNOWN or cmd not in KNOWN[addr] or state["unknown"]:
        state["unknown"] = False
        return send(UNKNOWN)
    if state["busy"]:
        state["busy"] -= 1
        return send(BUSY)
    if addr in state["unplugged"]:
        return send(NOTCONN)
    replies = answer(addr, cmd, data)
    send(ACK)
    for r in replies:
        send(r)


def serial():
    buf = ""
    while True:
        try:
            data = os.read(master, 256).decode(errors="replace")
        except OSError:
            return
        for c in data:
            if c == "$":
                buf = c
            elif buf:
                buf += c
                if c == "#":
                    command(buf)
                    buf = ""


def console():
    for line in sys.stdin:
        words = line.split()
        if not words:
            continue
        what, arg = words[0], (words[1] if len(words) > 1 else "")
        if what == "coin":
            i = int(arg)
            state["tubes"][i] += 1
            send(frame(0x08, 0x0B, "%04X%02X" % (0x4000 | (1 << 12) | (i << 8) | state["tubes"][i], 0)))
        elif what == "door":
            send(frame(0x00, 0x05, "%02X" % int(arg)))
        elif what == "card":
            send(frame(0x00, 0x03, text(arg) + "00"))
        elif what == "session":
            state["funds"] = int(arg)
            send(frame(0x10, 0x12, "03%04X" % state["funds"]))
        elif what == "busy":
            state["busy"] = int(arg or 1)
        elif what == "unknown":
            state[what] = True
        elif what in ("unplug", "plug"):
            (state["unplugged"].add if what == "unplug" else state["unplugged"].discard)(int(arg, 16))


print(os.ttyname(slave), flush=True)
threading.Thread(target=serial, daemon=True).start()
console()
