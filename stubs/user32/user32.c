/*
 * Stand-in for the few Windows user32.dll calls QuameTix makes, for running it under Mono on
 * another system (mapped to the program with a dllmap in QuameTix's .config file). Mono's
 * Windows Forms draws the windows itself, so there is no native window behind a handle to send
 * a message to: SendMessage (redraw switches, tree double-buffering, scrolling the diagnostic
 * lists) changes nothing and returns 0; SetLayeredWindowAttributes (the search window's
 * transparency) reports success without changing the look; DisableProcessWindowsGhosting has
 * no window manager ghosting to turn off.
 */
#include <stdint.h>

intptr_t SendMessage(void *hwnd, unsigned int msg, intptr_t wparam, intptr_t lparam)
{
    (void)hwnd; (void)msg; (void)wparam; (void)lparam;
    return 0;
}

int SetLayeredWindowAttributes(void *hwnd, int key, unsigned char alpha, int flags)
{
    (void)hwnd; (void)key; (void)alpha; (void)flags;
    return 1;
}

void DisableProcessWindowsGhosting(void)
{
}
