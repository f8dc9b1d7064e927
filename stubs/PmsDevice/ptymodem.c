/*
 * Part of the plant controller stand-in: a pseudo-terminal has no modem lines, and Mono's
 * SerialPort.Open sets DTR and RTS with ioctl, which a pty refuses (ENOTTY). Preloaded
 * (LD_PRELOAD) into the program, this lets those modem-line ioctls succeed on a pty as on a
 * serial port with nothing attached to the lines; every other call goes to the C library.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stddef.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    void *argument;
    int result;

    va_start(args, request);
    argument = va_arg(args, void *);
    va_end(args);
    if (real_ioctl == NULL)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, argument);
    if (result == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET)
            *(int *)argument = 0;
        errno = 0;
        return 0;
    }
    return result;
}
