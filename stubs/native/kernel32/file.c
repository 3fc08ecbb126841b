/* Stand-in for MoveFileEx of the Windows kernel32.dll, for Mono on Linux (mapped by <dllmap>).
 * MOVEFILE_DELAY_UNTIL_REBOOT notes the pair in $TMPDIR/PendingFileRenameOperations (one
 * "source<TAB>target" line, target empty for a delete) instead of the registry; otherwise the
 * file is moved now, or deleted now when the new name is NULL. Backslashes become slashes. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define MOVEFILE_REPLACE_EXISTING 0x1
#define MOVEFILE_DELAY_UNTIL_REBOOT 0x4

static char *unix_path(const char *path)
{
    char *copy = strdup(path), *c;
    for (c = copy; *c; c++)
        if (*c == '\\')
            *c = '/';
    return copy;
}

int MoveFileEx(const char *existing, const char *newName, unsigned int flags)
{
    char *from, *to = newName ? unix_path(newName) : NULL;
    int ok = 0;
    if (!existing)
        return 0;
    from = unix_path(existing);
    if (flags & MOVEFILE_DELAY_UNTIL_REBOOT)
    {
        const char *tmp = getenv("TMPDIR");
        char list[4096];
        FILE *f;
        snprintf(list, sizeof list, "%s/PendingFileRenameOperations", tmp && *tmp ? tmp : "/tmp");
        if ((f = fopen(list, "a")) != NULL)
        {
            fprintf(f, "%s\t%s\n", from, to ? to : "");
            ok = fclose(f) == 0;
        }
    }
    else if (!to)
        ok = unlink(from) == 0;
    else if ((flags & MOVEFILE_REPLACE_EXISTING) || access(to, F_OK) != 0)
        ok = rename(from, to) == 0;
    free(from);
    free(to);
    return ok;
}
