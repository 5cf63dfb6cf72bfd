/* Stand-in for the Windows API on Linux: helpers shared by the stand-in libraries.
 * Accounts are this machine's local accounts (root and uid >= 1000); an account is an
 * administrator when it is in group root; its SID is S-1-22-1-<uid>. The console session is
 * session 1, and the account signed in there is the one name in the state file named by
 * TUK_CONSOLE_STATE (default /tmp/timesupkidz-console), empty when nobody is signed in. */
#ifndef STANDIN_H
#define STANDIN_H

#include <grp.h>
#include <pwd.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define CONSOLE_SESSION 1u

static const char *state_path(void)
{
    const char *path = getenv("TUK_CONSOLE_STATE");
    return path && *path ? path : "/tmp/timesupkidz-console";
}

/* The account signed in to the console, or "" when nobody is. */
static void console_account(char *name, size_t size)
{
    FILE *f = fopen(state_path(), "r");
    name[0] = 0;
    if (!f)
        return;
    if (!fgets(name, (int)size, f))
        name[0] = 0;
    fclose(f);
    name[strcspn(name, "\r\n")] = 0;
}

static void clear_console(void)
{
    FILE *f = fopen(state_path(), "w");
    if (f)
        fclose(f);
}

static int is_listed_account(const struct passwd *pw)
{
    return pw->pw_uid == 0 || (pw->pw_uid >= 1000 && pw->pw_uid != 65534);
}

static int is_administrator(const struct passwd *pw)
{
    struct group *root = getgrgid(0);
    if (pw->pw_gid == 0)
        return 1;
    for (char **member = root ? root->gr_mem : NULL; member && *member; member++)
        if (strcmp(*member, pw->pw_name) == 0)
            return 1;
    return 0;
}

/* UTF-16 (NUL-terminated) to UTF-8. */
static void from_utf16(const uint16_t *in, char *out, size_t size)
{
    size_t n = 0;
    for (; in && *in && n + 4 < size; in++) {
        uint32_t c = *in;
        if (c < 0x80) out[n++] = (char)c;
        else if (c < 0x800) { out[n++] = (char)(0xC0 | c >> 6); out[n++] = (char)(0x80 | (c & 0x3F)); }
        else { out[n++] = (char)(0xE0 | c >> 12); out[n++] = (char)(0x80 | (c >> 6 & 0x3F)); out[n++] = (char)(0x80 | (c & 0x3F)); }
    }
    out[n] = 0;
}

/* UTF-8 to UTF-16, at most size units with the NUL; returns the units written without it. */
static size_t to_utf16(const char *in, uint16_t *out, size_t size)
{
    size_t n = 0;
    const unsigned char *s = (const unsigned char *)in;
    while (*s && n + 1 < size) {
        uint32_t c = *s++;
        if (c >= 0xE0 && s[0] && s[1]) { c = (c & 0x0F) << 12 | (s[0] & 0x3F) << 6 | (s[1] & 0x3F); s += 2; }
        else if (c >= 0xC0 && s[0]) { c = (c & 0x1F) << 6 | (s[0] & 0x3F); s += 1; }
        out[n++] = (uint16_t)c;
    }
    out[n] = 0;
    return n;
}

#endif
