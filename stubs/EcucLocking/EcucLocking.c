/* Stand-in for EcucLocking.dll, the project lock library of the configuration tools.
 * It answers from the real lock state of the ECUC file: another holder locks the file with
 * flock(2) (for example "flock file.arxml sleep 600"), and while it does, the project state is
 * read-only. Only the calls the project assistant makes are here. Strings come as UTF-16. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <fcntl.h>
#include <unistd.h>
#include <sys/file.h>

enum { kPSInvalidHandle = 0, kPSReadOnly = 1, kPSReadWrite = 2 };

#define MAX_HANDLES 64
static char *handles[MAX_HANDLES];

static char *to_utf8(const uint16_t *s)
{
    size_t n = 0;
    while (s[n]) n++;
    char *out = malloc(n * 3 + 1), *p = out;
    for (size_t i = 0; i < n; i++) {
        uint16_t c = s[i];
        if (c < 0x80) *p++ = (char)c;
        else if (c < 0x800) { *p++ = 0xC0 | (c >> 6); *p++ = 0x80 | (c & 0x3F); }
        else { *p++ = 0xE0 | (c >> 12); *p++ = 0x80 | ((c >> 6) & 0x3F); *p++ = 0x80 | (c & 0x3F); }
    }
    *p = 0;
    for (p = out; *p; p++) if (*p == '\\') *p = '/';
    return out;
}

uint32_t CreatePLHandle(const uint16_t *ecucFile, void *valuesChanged, void *response, void *timeout, int32_t ms)
{
    for (uint32_t h = 1; h < MAX_HANDLES; h++) {
        if (!handles[h]) { handles[h] = to_utf8(ecucFile); return h; }
    }
    return 0;
}

void DeletePLHandle(uint32_t h)
{
    if (h > 0 && h < MAX_HANDLES && handles[h]) { free(handles[h]); handles[h] = NULL; }
}

int32_t GetPLProjectState(uint32_t h)
{
    if (h == 0 || h >= MAX_HANDLES || !handles[h]) return kPSInvalidHandle;
    int fd = open(handles[h], O_RDONLY);
    if (fd < 0) return kPSReadWrite;
    int state = flock(fd, LOCK_EX | LOCK_NB) == 0 ? kPSReadWrite : kPSReadOnly;
    close(fd);
    return state;
}
