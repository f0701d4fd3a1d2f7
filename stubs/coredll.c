/*
 * Stand-in for the device operating system's coredll.dll, built with gcc into libcoredll.so:
 * PostMessage hands a message to a window's queue. The windows are the MessageWindows of the
 * Microsoft.WindowsCE.Forms stand-in, which register their queue through CoreStub_RegisterWindow
 * and CoreStub_UnregisterWindow, the stand-in's own exports, not the device's.
 */
#include <pthread.h>
#include <stdint.h>

#define MAX_WINDOWS 4096

typedef void (*window_queue)(unsigned int msg);

static window_queue windows[MAX_WINDOWS];
static intptr_t windows_given;
static pthread_mutex_t windows_lock = PTHREAD_MUTEX_INITIALIZER;

/* Returns the new window's handle; 0 once every handle has been given. Handles are not reused,
 * so a message posted to a closed window never reaches a newer one. */
intptr_t CoreStub_RegisterWindow(window_queue queue)
{
    intptr_t hWnd = 0;
    pthread_mutex_lock(&windows_lock);
    if (windows_given + 1 < MAX_WINDOWS) {
        hWnd = ++windows_given;
        windows[hWnd] = queue;
    }
    pthread_mutex_unlock(&windows_lock);
    return hWnd;
}

void CoreStub_UnregisterWindow(intptr_t hWnd)
{
    pthread_mutex_lock(&windows_lock);
    if (hWnd > 0 && hWnd < MAX_WINDOWS)
        windows[hWnd] = 0;
    pthread_mutex_unlock(&windows_lock);
}

/* Non-zero when the message was queued; 0 for a window that does not exist (any more). */
int PostMessage(intptr_t hWnd, unsigned int Msg, int wParam, int lParam)
{
    window_queue queue = 0;
    (void)wParam;
    (void)lParam;
    pthread_mutex_lock(&windows_lock);
    if (hWnd > 0 && hWnd < MAX_WINDOWS)
        queue = windows[hWnd];
    pthread_mutex_unlock(&windows_lock);
    if (!queue)
        return 0;
    queue(Msg);
    return 1;
}
