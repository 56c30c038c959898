/*
 * Stand-in for advapi32.dll off Windows: a native library, built as libadvapi32.so beside
 * ScheduleTaskHelper.exe, where Mono looks for advapi32.dll. It exports LookupAccountSid alone,
 * and answers the well-known builtin groups (S-1-5-32-*) by name and domain. Strings are the
 * UTF-8 that Mono passes for CharSet.Auto; the error code goes to errno, which Mono hands to
 * Marshal.GetLastWin32Error.
 */
#include <errno.h>
#include <stdint.h>
#include <string.h>

#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_NONE_MAPPED 1332
#define SID_TYPE_ALIAS 4

static const struct { uint32_t rid; const char *name; } builtin_groups[] = {
    { 544, "Administrators" }, { 545, "Users" }, { 546, "Guests" }, { 547, "Power Users" },
    { 551, "Backup Operators" }, { 555, "Remote Desktop Users" },
};

int LookupAccountSid(const char *system_name, const uint8_t *sid, char *name, uint32_t *name_size,
                     char *domain, uint32_t *domain_size, int *sid_type)
{
    static const uint8_t nt_authority[6] = { 0, 0, 0, 0, 0, 5 };
    (void)system_name;

    /* Revision 1, two sub-authorities, authority 5 (NT), first sub-authority 32 (BUILTIN). */
    if (sid[0] != 1 || sid[1] != 2 || memcmp(sid + 2, nt_authority, 6) != 0
        || (sid[8] | sid[9] << 8 | sid[10] << 16 | (uint32_t)sid[11] << 24) != 32) {
        errno = ERROR_NONE_MAPPED;
        return 0;
    }
    uint32_t rid = sid[12] | sid[13] << 8 | sid[14] << 16 | (uint32_t)sid[15] << 24;

    for (size_t i = 0; i < sizeof builtin_groups / sizeof builtin_groups[0]; i++) {
        if (builtin_groups[i].rid != rid)
            continue;
        uint32_t name_needed = strlen(builtin_groups[i].name) + 1, domain_needed = sizeof "BUILTIN";
        if (*name_size < name_needed || *domain_size < domain_needed) {
            *name_size = name_needed;
            *domain_size = domain_needed;
            errno = ERROR_INSUFFICIENT_BUFFER;
            return 0;
        }
        memcpy(name, builtin_groups[i].name, name_needed);
        memcpy(domain, "BUILTIN", domain_needed);
        *name_size = name_needed - 1;
        *domain_size = domain_needed - 1;
        *sid_type = SID_TYPE_ALIAS;
        return 1;
    }
    errno = ERROR_NONE_MAPPED;
    return 0;
}
