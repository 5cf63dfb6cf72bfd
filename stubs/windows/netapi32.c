/* Stand-in for netapi32.dll: NetUserEnum at level 2 over this machine's local accounts. */
#include "standin.h"

typedef struct {
    uint16_t *name, *password;
    uint32_t password_age, priv;
    uint16_t *home_dir, *comment;
    uint32_t flags;
    uint16_t *script_path;
    uint32_t auth_flags;
    uint16_t *full_name, *usr_comment, *parms, *workstations;
    uint32_t last_logon, last_logoff, acct_expires, max_storage, units_per_week;
    uint8_t *logon_hours;
    uint32_t bad_pw_count, num_logons;
    uint16_t *logon_server;
    uint32_t country_code, code_page;
} USER_INFO_2;

#define UF_NORMAL_ACCOUNT 512
#define USER_PRIV_USER 1
#define USER_PRIV_ADMIN 2
#define NAME_UNITS 256

/* One block: the entries, then two strings of NAME_UNITS units for each. */
int NetUserEnum(const uint16_t *server, int level, int filter, void **buffer, int maxLength,
    int *entriesRead, int *totalEntries, int *resume)
{
    struct passwd *pw;
    int count = 0, i = 0;
    *buffer = NULL;
    *entriesRead = *totalEntries = 0;
    if (resume) *resume = 0;
    if (level != 2)
        return 124; /* ERROR_INVALID_LEVEL */
    setpwent();
    while ((pw = getpwent()))
        count += is_listed_account(pw);
    size_t entriesSize = count * sizeof(USER_INFO_2);
    char *block = calloc(1, entriesSize + (size_t)count * 2 * NAME_UNITS * sizeof(uint16_t) + 1);
    USER_INFO_2 *entries = (USER_INFO_2 *)block;
    uint16_t *strings = (uint16_t *)(block + entriesSize);
    setpwent();
    while ((pw = getpwent()) && i < count) {
        if (!is_listed_account(pw))
            continue;
        char fullName[NAME_UNITS];
        snprintf(fullName, sizeof fullName, "%s", pw->pw_gecos ? pw->pw_gecos : "");
        fullName[strcspn(fullName, ",")] = 0;
        entries[i].name = strings + (size_t)i * 2 * NAME_UNITS;
        entries[i].full_name = entries[i].name + NAME_UNITS;
        to_utf16(pw->pw_name, entries[i].name, NAME_UNITS);
        to_utf16(fullName, entries[i].full_name, NAME_UNITS);
        entries[i].flags = UF_NORMAL_ACCOUNT;
        entries[i].priv = is_administrator(pw) ? USER_PRIV_ADMIN : USER_PRIV_USER;
        i++;
    }
    endpwent();
    *buffer = block;
    *entriesRead = *totalEntries = i;
    return 0;
}

int NetApiBufferFree(void *buffer)
{
    free(buffer);
    return 0;
}
