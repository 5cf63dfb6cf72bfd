/* Stand-in for user32.dll: log off, and desktops that all share the one X display. */
#include "standin.h"

static intptr_t next_desktop = 100;

int ExitWindowsEx(uint32_t flags, uint32_t reason)
{
    char name[256];
    console_account(name, sizeof name);
    printf("windows stand-in: exit windows (flags %u) session %u (%s)\n", flags, CONSOLE_SESSION, name[0] ? name : "nobody signed in");
    fflush(stdout);
    clear_console();
    return 1;
}

intptr_t GetThreadDesktop(int threadId) { return 1; }
int SetThreadDesktop(intptr_t desktop) { return 1; }
intptr_t CreateDesktop(const char *name, intptr_t device, intptr_t mode, int flags, int access, intptr_t attributes) { return __sync_fetch_and_add(&next_desktop, 1); }
int SwitchDesktop(intptr_t desktop) { return 1; }
intptr_t OpenInputDesktop(int flags, int inherit, int access) { return __sync_fetch_and_add(&next_desktop, 1); }
intptr_t OpenDesktop(const char *name, int flags, int inherit, int access) { return __sync_fetch_and_add(&next_desktop, 1); }
int CloseDesktop(intptr_t desktop) { return 1; }
