#!/usr/bin/env python3
"""Stand-in for the Arduino timing board and its GPS pulse (see README).

A plain stand-in for the device, not its firmware. It opens a pseudo-terminal, links its slave
side at PATH (default /tmp/ttyBoard), prints that path, and serves the program's serial
protocol until it is stopped, one calibration after another:
- on "2#" it waits one second, times 30 "Ping" round trips to the program in microseconds and
  sends "Serial,<the 30 times>";
- then, every --period seconds, it sends "Time,<GPS time as Unix seconds>", where the GPS time
  is this machine's clock less a simulated PC clock error of --offset ms plus --drift ms for
  each second since the first pulse, with --jitter ms of random noise;
- it stops pulsing when the program closes the port, and waits for the next "2#".
"""
import argparse
import errno
import os
import random
import select
import signal
import sys
import time
import tty


class PortClosed(Exception):
    pass


def read_commands(master, buffer, timeout):
    """Waits up to timeout seconds for input; returns the '#'-ended commands received."""
    ready, _, _ = select.select([master], [], [], max(timeout, 0))
    if not ready:
        return []
    try:
        buffer.extend(os.read(master, 1024))
    except OSError as error:
        if error.errno == errno.EIO:  # no program holds the port open
            raise PortClosed()
        raise
    commands = []
    while b'#' in buffer:
        end = buffer.index(b'#')
        commands.append(buffer[:end].decode('ascii', 'replace').strip())
        del buffer[:end + 1]
    return commands


def calibrate(master, buffer, args):
    time.sleep(1.0)  # as the board waits for its next GPS pulse
    trips = []
    for _ in range(30):
        start = time.perf_counter()
        os.write(master, b'Ping\n')
        while not read_commands(master, buffer, start + 5 - time.perf_counter()):
            if time.perf_counter() - start > 5:
                return  # the program does not answer
        trips.append(round((time.perf_counter() - start) * 1e6))
    os.write(master, ('Serial,' + ','.join(str(t) for t in trips) + '\n').encode())

    first = None
    next_pulse = time.time() + args.period
    while True:
        while time.time() < next_pulse:
            read_commands(master, buffer, next_pulse - time.time())
        now = time.time()
        if first is None:
            first = now
        error = args.offset + args.drift * (now - first) + random.uniform(-args.jitter, args.jitter)
        os.write(master, ('Time,%.6f\n' % (now - error / 1000)).encode())
        next_pulse += args.period


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument('path', nargs='?', default='/tmp/ttyBoard')
    parser.add_argument('--period', type=float, default=1.0, help='seconds between pulses')
    parser.add_argument('--offset', type=float, default=120.0, help='PC clock error, ms')
    parser.add_argument('--drift', type=float, default=0.5, help='PC clock drift, ms per second')
    parser.add_argument('--jitter', type=float, default=0.0, help='random noise, ms')
    args = parser.parse_args()

    master, slave = os.openpty()
    tty.setraw(slave)
    if os.path.islink(args.path):
        os.remove(args.path)
    os.symlink(os.ttyname(slave), args.path)
    os.close(slave)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    print(args.path, flush=True)
    buffer = bytearray()
    try:
        while True:
            try:
                if '2' in read_commands(master, buffer, 1):
                    calibrate(master, buffer, args)
            except PortClosed:
                buffer.clear()
                time.sleep(0.05)
    except KeyboardInterrupt:
        pass
    finally:
        os.remove(args.path)


if __name__ == '__main__':
    main()
