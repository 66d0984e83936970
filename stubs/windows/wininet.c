/*
 * Stand-in for Windows' wininet.dll on Linux (Mono loads libwininet.so for "wininet.dll").
 * Only the URL-cache calls CDeleteCache makes. The stand-in browser engine keeps no cache,
 * so every search finds no entry and sets ERROR_NO_MORE_ITEMS as the last error.
 */
#include <errno.h>
#include <stddef.h>

#define ERROR_NO_MORE_ITEMS 259

void *FindFirstUrlCacheEntryA(const char *pattern, void *info, unsigned int *size)
{
    (void)pattern;
    (void)info;
    (void)size;
    errno = ERROR_NO_MORE_ITEMS;
    return NULL;
}

int FindNextUrlCacheEntryA(void *handle, void *info, unsigned int *size)
{
    (void)handle;
    (void)info;
    (void)size;
    errno = ERROR_NO_MORE_ITEMS;
    return 0;
}

int DeleteUrlCacheEntryA(const char *url)
{
    (void)url;
    errno = ERROR_NO_MORE_ITEMS;
    return 0;
}

int FindCloseUrlCache(void *handle)
{
    (void)handle;
    return 1;
}
