/*
 * Stand-in for the modem lines of a serial cable, for the tests only.
 *
 * A pseudo-terminal has no DTR, RTS, CTS or DCD lines: the modem-line ioctls fail on it, and with
 * them Mono's SerialPort.Open, which sets DTR and RTS. Preloaded with LD_PRELOAD (tests/run does
 * it), this library answers TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC for pseudo-terminals from one
 * set of lines kept in the process; every other call goes to the real ioctl.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>

#define PTY_SLAVE_MAJOR_FIRST 136
#define PTY_SLAVE_MAJOR_LAST 143

static int lines = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;

static int is_pty(int fd)
{
    struct stat st;
    if (fstat(fd, &st) != 0 || !S_ISCHR(st.st_mode))
        return 0;
    return major(st.st_rdev) >= PTY_SLAVE_MAJOR_FIRST && major(st.st_rdev) <= PTY_SLAVE_MAJOR_LAST;
}

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);

    if ((request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC) && is_pty(fd)) {
        int *bits = arg;
        switch (request) {
        case TIOCMGET: *bits = lines; break;
        case TIOCMSET: lines = *bits; break;
        case TIOCMBIS: lines |= *bits; break;
        default: lines &= ~*bits; break;
        }
        return 0;
    }

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    return real_ioctl(fd, request, arg);
}
