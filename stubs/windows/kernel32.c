/* Stand-in for kernel32.dll: console session, handles, thread id, volume serial. */
#include "standin.h"
#include <sys/statvfs.h>
#include <sys/syscall.h>
#include <unistd.h>

uint32_t WTSGetActiveConsoleSessionId(void)
{
    return CONSOLE_SESSION;
}

int CloseHandle(intptr_t handle)
{
    return 1;
}

int GetCurrentThreadId(void)
{
    return (int)syscall(SYS_gettid);
}

/* The serial number is the root file system's id. */
int GetVolumeInformation(const char *root, char *volumeName, uint32_t volumeNameSize, uint32_t *serial,
    uint32_t *maximumComponentLength, uint32_t *flags, char *fileSystemName, uint32_t fileSystemNameSize)
{
    struct statvfs fs;
    if (statvfs("/", &fs) != 0)
        return 0;
    *serial = (uint32_t)fs.f_fsid;
    *maximumComponentLength = (uint32_t)fs.f_namemax;
    *flags = 0;
    if (volumeNameSize) volumeName[0] = 0;
    if (fileSystemNameSize) fileSystemName[0] = 0;
    return 1;
}
