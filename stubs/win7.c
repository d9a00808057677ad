/*
 * Stand-in for Windows 7 under Mono on Linux, loaded with LD_PRELOAD (see README).
 * Not part of the program: it only gives Mono what the program expects of its platform.
 * - uname() reports release 6.1.7601, the version Windows 7 reports, so that
 *   Environment.OSVersion passes the check in Program.Main; all other fields are the real ones.
 * - The modem-line ioctls (TIOCMGET, TIOCMSET, TIOCMBIS, TIOCMBIC) succeed on a
 *   pseudo-terminal, where Linux answers ENOTTY, so that SerialPort.Open works on the
 *   board stand-in's pty; TIOCMGET then reports no lines set.
 * Build: gcc -shared -fPIC -o stubs/libwin7.so stubs/win7.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <string.h>
#include <sys/ioctl.h>
#include <sys/utsname.h>

int uname(struct utsname *buf)
{
    int (*real_uname)(struct utsname *) = dlsym(RTLD_NEXT, "uname");
    int result = real_uname(buf);
    if (result == 0)
        strcpy(buf->release, "6.1.7601");
    return result;
}

int ioctl(int fd, unsigned long request, ...)
{
    int (*real_ioctl)(int, unsigned long, void *) = dlsym(RTLD_NEXT, "ioctl");
    va_list args;
    va_start(args, request);
    void *argument = va_arg(args, void *);
    va_end(args);
    int result = real_ioctl(fd, request, argument);
    if (result == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET)
            *(int *)argument = 0;
        errno = 0;
        return 0;
    }
    return result;
}
