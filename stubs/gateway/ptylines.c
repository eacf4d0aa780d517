/* Stand-in for the modem-control lines (DTR, RTS ...) of a serial adapter, for a pseudo-terminal
 * used as the serial line to the gateway stand-in. Mono's SerialPort sets DTR and RTS when it
 * opens a port (ioctl TIOCMGET, then TIOCMSET) and fails the open when the terminal refuses,
 * which a pseudo-terminal, having no such lines, does. Loaded into the program with LD_PRELOAD,
 * this answers those two requests for a terminal that refuses them: it keeps the lines set on
 * each file descriptor and reports them back. Every other call goes to the C library as it is. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <sys/ioctl.h>
#include <stdarg.h>
#include <unistd.h>

#define MAX_FD 4096

static int lines[MAX_FD];

int ioctl(int fd, unsigned long request, ...)
{
    static int (*next_ioctl)(int, unsigned long, ...);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (next_ioctl == NULL)
        next_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    result = next_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET)
        && fd >= 0 && fd < MAX_FD && arg != NULL && isatty(fd))
    {
        if (request == TIOCMGET)
            *(int *)arg = lines[fd];
        else
            lines[fd] = *(const int *)arg;
        return 0;
    }
    return result;
}
