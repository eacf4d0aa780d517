/*
 * Stand-in for the Windows kernel32.dll console functions that QuameTix's CmdUtils calls
 * (AttachConsole, AllocConsole, GetConsoleWindow, GetConsoleOutputCP, FreeConsole), for running
 * the program's command-line modes under Mono on another system, and for the thread execution
 * state PowerManager sets while the diagnostic logs run (SetThreadExecutionState). It is mapped to the program
 * with a dllmap in QuameTix's .config file.
 *
 * A process here has no console window of its own: its "console" is the standard output it
 * inherited. Attaching to the parent's console succeeds when that output is open; allocating one
 * succeeds when none is attached yet; freeing detaches. GetConsoleWindow gives a handle while a
 * console is attached and NULL otherwise, as on Windows. There is no power management to tell
 * here: SetThreadExecutionState keeps the state it is given and returns the previous one.
 */
#include <fcntl.h>
#include <stddef.h>

#define ATTACH_PARENT_PROCESS (-1)
#define CP_UTF8 65001

static int attached = 0;
static int console_handle = 0;

static int stdout_open(void)
{
    return fcntl(1, F_GETFD) != -1;
}

int AttachConsole(int process_id)
{
    if (attached || process_id != ATTACH_PARENT_PROCESS || !stdout_open())
        return 0;
    attached = 1;
    return 1;
}

int AllocConsole(void)
{
    if (attached || !stdout_open())
        return 0;
    attached = 1;
    return 1;
}

void *GetConsoleWindow(void)
{
    return attached ? (void *)&console_handle : NULL;
}

int GetConsoleOutputCP(void)
{
    return CP_UTF8;
}

int FreeConsole(void)
{
    if (!attached)
        return 0;
    attached = 0;
    return 1;
}

static unsigned int execution_state = 0x80000000u; /* ES_CONTINUOUS */

unsigned int SetThreadExecutionState(unsigned int flags)
{
    unsigned int previous = execution_state;
    if (flags == 0)
        return 0;
    execution_state = flags;
    return previous;
}
