/*
 * Stand-in for Windows' kernel32.dll on Linux (Mono loads libkernel32.so for "kernel32.dll").
 * Only the event calls RestoreLib imports: CreateEvent, SetEvent, ResetEvent and
 * WaitForSingleObject, as real events on pthreads (manual and auto reset, timeout in ms).
 */
#include <pthread.h>
#include <stdlib.h>
#include <time.h>
#include <errno.h>

#define WAIT_OBJECT_0 0
#define WAIT_TIMEOUT  258
#define WAIT_FAILED   0xFFFFFFFF
#define INFINITE      0xFFFFFFFF

typedef struct {
    pthread_mutex_t mutex;
    pthread_cond_t  cond;
    int manual;
    int signaled;
} event_t;

void *CreateEvent(void *attr, int manual, int initial, const char *name)
{
    event_t *ev = calloc(1, sizeof(event_t));
    (void)attr;
    (void)name;
    if (ev == NULL)
        return NULL;
    pthread_mutex_init(&ev->mutex, NULL);
    pthread_cond_init(&ev->cond, NULL);
    ev->manual = manual != 0;
    ev->signaled = initial != 0;
    return ev;
}

int SetEvent(void *handle)
{
    event_t *ev = handle;
    if (ev == NULL)
        return 0;
    pthread_mutex_lock(&ev->mutex);
    ev->signaled = 1;
    if (ev->manual)
        pthread_cond_broadcast(&ev->cond);
    else
        pthread_cond_signal(&ev->cond);
    pthread_mutex_unlock(&ev->mutex);
    return 1;
}

int ResetEvent(void *handle)
{
    event_t *ev = handle;
    if (ev == NULL)
        return 0;
    pthread_mutex_lock(&ev->mutex);
    ev->signaled = 0;
    pthread_mutex_unlock(&ev->mutex);
    return 1;
}

unsigned int WaitForSingleObject(void *handle, unsigned int milliseconds)
{
    event_t *ev = handle;
    struct timespec until;
    int rc = 0;
    unsigned int result;

    if (ev == NULL)
        return WAIT_FAILED;
    if (milliseconds != INFINITE) {
        clock_gettime(CLOCK_REALTIME, &until);
        until.tv_sec += milliseconds / 1000;
        until.tv_nsec += (long)(milliseconds % 1000) * 1000000L;
        if (until.tv_nsec >= 1000000000L) {
            until.tv_sec += 1;
            until.tv_nsec -= 1000000000L;
        }
    }
    pthread_mutex_lock(&ev->mutex);
    while (!ev->signaled && rc != ETIMEDOUT) {
        if (milliseconds == INFINITE)
            rc = pthread_cond_wait(&ev->cond, &ev->mutex);
        else
            rc = pthread_cond_timedwait(&ev->cond, &ev->mutex, &until);
    }
    if (ev->signaled) {
        if (!ev->manual)
            ev->signaled = 0;
        result = WAIT_OBJECT_0;
    } else {
        result = WAIT_TIMEOUT;
    }
    pthread_mutex_unlock(&ev->mutex);
    return result;
}
