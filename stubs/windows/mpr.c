/*
 * Stand-in for Windows' mpr.dll on Linux (Mono loads libmpr.so for "mpr.dll").
 * WNetAddConnection3 signs in to a Windows file share; no such share exists here,
 * so this plain stand-in only answers NO_ERROR.
 */
#define NO_ERROR 0

int WNetAddConnection3(void *owner, void *resource, const char *password, const char *user, int flags)
{
    (void)owner;
    (void)resource;
    (void)password;
    (void)user;
    (void)flags;
    return NO_ERROR;
}
