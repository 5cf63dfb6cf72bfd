/* Stand-in for advapi32.dll: LookupAccountName gives S-1-22-1-<uid> for a local account. */
#include "standin.h"
#include <unistd.h>

int LookupAccountName(const uint16_t *system, const uint16_t *accountName, uint8_t *sid, int *sidSize,
    uint16_t *domain, int *domainSize, int *use)
{
    char name[256], host[256];
    struct passwd *pw;
    from_utf16(accountName, name, sizeof name);
    const char *user = strrchr(name, '\\') ? strrchr(name, '\\') + 1 : name;
    if (!(pw = getpwnam(user)) || !is_listed_account(pw))
        return 0;
    if (*sidSize < 16 || !sid) {
        *sidSize = 16;
        return 0;
    }
    /* Revision 1, two sub-authorities, authority 22 (big-endian), then 1 and the uid. */
    uint8_t binary[16] = {1, 2, 0, 0, 0, 0, 0, 22};
    uint32_t sub[2] = {1, (uint32_t)pw->pw_uid};
    for (int i = 0; i < 2; i++)
        for (int b = 0; b < 4; b++)
            binary[8 + 4 * i + b] = (uint8_t)(sub[i] >> (8 * b));
    memcpy(sid, binary, sizeof binary);
    *sidSize = 16;
    if (gethostname(host, sizeof host) != 0)
        strcpy(host, "localhost");
    if (domain && *domainSize > 0)
        *domainSize = (int)to_utf16(host, domain, (size_t)*domainSize);
    *use = 1; /* SidTypeUser */
    return 1;
}
