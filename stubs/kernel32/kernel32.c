/*
 * Stand-in for the Windows kernel32.dll console functions that QuameTix's CmdUtils calls
 * (AttachConsole, AllocConsole, GetConsoleWindow, GetConsoleOutputCP, FreeConsole), for running
 * the program's command-line modes under Mono on another system, and for the thread execution
 * state PowerManager sets while the diagnostic logs run (SetThreadExecutionState), and for the
 * ini files JalvirixIni reads and writes (the program's settings, version 4 projects) through
 * GetPrivateProfileString and WritePrivateProfileString. It is mapped to the program with a
 * dllmap in QuameTix's .config file.
 *
 * A process here has no console window of its own: its "console" is the standard output it
 * inherited. Attaching to the parent's console succeeds when that output is open; allocating one
 * succeeds when none is attached yet; freeing detaches. GetConsoleWindow gives a handle while a
 * console is attached and NULL otherwise, as on Windows. There is no power management to tell
 * here: SetThreadExecutionState keeps the state it is given and returns the previous one.
 */
#include <ctype.h>
#include <fcntl.h>
#include <stddef.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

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

/*
 * Ini files: "[section]" lines and "key=value" lines; names match without regard to case and
 * the spaces around names and values are dropped. A path may use '\' as on Windows.
 */

#define INI_LINE 4096

static char *ini_path(const char *file)
{
    char *path = strdup(file);
    for (char *c = path; *c; c++)
        if (*c == '\\')
            *c = '/';
    return path;
}

static char *trim(char *text)
{
    char *end;
    while (isspace((unsigned char)*text))
        text++;
    end = text + strlen(text);
    while (end > text && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return text;
}

/* The section name of a "[section]" line, or NULL for any other line. */
static char *section_of(char *line)
{
    char *text = trim(line);
    char *close;
    if (*text != '[' || (close = strchr(text, ']')) == NULL)
        return NULL;
    *close = '\0';
    return trim(text + 1);
}

/* Splits a "key=value" line; NULL for a line without '='. */
static char *key_of(char *line, char **value)
{
    char *equal = strchr(line, '=');
    if (equal == NULL)
        return NULL;
    *equal = '\0';
    *value = trim(equal + 1);
    return trim(line);
}

/* Appends a name to a list of NUL-ended names; returns 0 once the buffer is full. */
static int add_name(char *buffer, int size, int *used, const char *name)
{
    int length = (int)strlen(name);
    if (*used + length + 2 > size) {
        int room = size - *used - 2;
        if (room > 0) {
            memcpy(buffer + *used, name, room);
            *used += room;
        }
        if (*used < size)
            buffer[(*used)++] = '\0';
        return 0;
    }
    memcpy(buffer + *used, name, length + 1);
    *used += length + 1;
    return 1;
}

static int copy_value(char *buffer, int size, const char *value)
{
    int length = (int)strlen(value);
    if (size <= 0)
        return 0;
    if (length > size - 1)
        length = size - 1;
    memcpy(buffer, value, length);
    buffer[length] = '\0';
    return length;
}

/*
 * A NULL section gives the section names and a NULL key the keys of the section, each ended by
 * NUL and the list by one more; otherwise the key's value, or def when it is missing. Returns the
 * characters copied, without the closing NUL.
 */
int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *buffer, int size, const char *file)
{
    char line[INI_LINE];
    char *path = ini_path(file);
    FILE *ini = fopen(path, "r");
    int in_section = 0, used = 0, full = 0;
    free(path);
    if (size <= 0)
        return 0;

    if (ini != NULL) {
        while (!full && fgets(line, sizeof line, ini) != NULL) {
            char *name = section_of(line), *value;
            if (name != NULL) {
                if (section == NULL)
                    full = !add_name(buffer, size, &used, name);
                in_section = section != NULL && strcasecmp(name, section) == 0;
                continue;
            }
            if (!in_section || (name = key_of(line, &value)) == NULL)
                continue;
            if (key == NULL) {
                full = !add_name(buffer, size, &used, name);
            } else if (strcasecmp(name, key) == 0) {
                fclose(ini);
                return copy_value(buffer, size, value);
            }
        }
        fclose(ini);
    }

    if (section == NULL || key == NULL) {
        /* As on Windows: the count takes in the NUL of the last name but not the closing one,
         * and a list cut short by the buffer counts size - 2. */
        if (full) {
            if (size > 1)
                buffer[size - 2] = '\0';
            buffer[size - 1] = '\0';
            return size > 1 ? size - 2 : 0;
        }
        buffer[used < size ? used : size - 1] = '\0';
        if (used == 0 && size > 1)
            buffer[1] = '\0';
        return used;
    }
    return copy_value(buffer, size, def != NULL ? def : "");
}

/*
 * Sets key to value in section, adding the section or the key when missing. A NULL value removes
 * the key and a NULL key the whole section. Returns 0 when the file cannot be written.
 */
long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    char line[INI_LINE], copy[INI_LINE];
    char *path = ini_path(file);
    FILE *ini = fopen(path, "r");
    char *text = NULL;
    size_t length = 0, capacity = 0;
    int in_section = 0, found_section = 0, done = 0;

#define APPEND(str) do { size_t n_ = strlen(str); \
        if (length + n_ + 1 > capacity) { capacity = (length + n_ + 1) * 2; text = realloc(text, capacity); } \
        memcpy(text + length, str, n_ + 1); length += n_; } while (0)

    if (section == NULL) {
        free(path);
        if (ini != NULL)
            fclose(ini);
        return 0;
    }
    APPEND("");
    if (ini != NULL) {
        while (fgets(line, sizeof line, ini) != NULL) {
            char *name, *old;
            strcpy(copy, line);
            name = section_of(copy);
            if (name != NULL) {
                if (in_section && !done && key != NULL && value != NULL) {
                    APPEND(key); APPEND("="); APPEND(value); APPEND("\n");
                    done = 1;
                }
                in_section = strcasecmp(name, section) == 0;
                found_section |= in_section;
                if (in_section && key == NULL)
                    continue;
                APPEND(line);
                continue;
            }
            if (in_section) {
                if (key == NULL)
                    continue;
                strcpy(copy, line);
                name = key_of(copy, &old);
                if (name != NULL && strcasecmp(name, key) == 0) {
                    if (value != NULL && !done) {
                        APPEND(key); APPEND("="); APPEND(value); APPEND("\n");
                    }
                    done = 1;
                    continue;
                }
            }
            APPEND(line);
            if (length > 0 && text[length - 1] != '\n')
                APPEND("\n");
        }
        fclose(ini);
    }
    if (!done && key != NULL && value != NULL) {
        if (!found_section) {
            APPEND("["); APPEND(section); APPEND("]\n");
        }
        APPEND(key); APPEND("="); APPEND(value); APPEND("\n");
    }
#undef APPEND

    ini = fopen(path, "w");
    free(path);
    if (ini == NULL) {
        free(text);
        return 0;
    }
    fputs(text, ini);
    fclose(ini);
    free(text);
    return 1;
}
