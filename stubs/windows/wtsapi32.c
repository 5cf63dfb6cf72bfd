/* Stand-in for wtsapi32.dll: the console session's user token, log off and disconnect. */
#include "standin.h"

/* The token is the signed-in account's uid, which Mono's WindowsIdentity(IntPtr) takes. */
int WTSQueryUserToken(uint32_t session, intptr_t *token)
{
    char name[256];
    struct passwd *pw;
    *token = 0;
    console_account(name, sizeof name);
    if (session != CONSOLE_SESSION || !name[0] || !(pw = getpwnam(name)))
        return 0;
    *token = (intptr_t)pw->pw_uid;
    return 1;
}

static int end_session(const char *what, uint32_t session)
{
    char name[256];
    console_account(name, sizeof name);
    printf("windows stand-in: %s session %u (%s)\n", what, session == 0xFFFFFFFFu ? CONSOLE_SESSION : session, name[0] ? name : "nobody signed in");
    fflush(stdout);
    clear_console();
    return 1;
}

int WTSLogoffSession(intptr_t server, uint32_t session, int wait)
{
    return end_session("log off", session);
}

int WTSDisconnectSession(intptr_t server, uint32_t session, int wait)
{
    return end_session("disconnect", session);
}
