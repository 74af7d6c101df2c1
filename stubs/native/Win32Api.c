/*
 * Stand-in for the Windows functions of user32.dll, winmm.dll, kernel32.dll and ntdll.dll that the
 * project calls and Mono lacks on Linux. Built with gcc into libWin32Api.so; each assembly's
 * <Assembly>.dll.config maps those imports here. Each function does the plain Linux work, or keeps
 * the state the caller expects (there is no Windows message system on this machine).
 */
#define _GNU_SOURCE
#include <pthread.h>
#include <sched.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

/* ---- user32 ---- */

#define MAX_MESSAGES 256
static char *registered_messages[MAX_MESSAGES];
static int registered_count;
static pthread_mutex_t message_lock = PTHREAD_MUTEX_INITIALIZER;

/* One id per name, from 0xC000 as Windows hands them out; the same name gets the same id. */
int RegisterWindowMessage(const char *name)
{
    int id = 0;
    pthread_mutex_lock(&message_lock);
    for (int i = 0; i < registered_count; i++)
    {
        if (strcmp(registered_messages[i], name) == 0)
        {
            id = 0xC000 + i;
        }
    }
    if (id == 0 && registered_count < MAX_MESSAGES)
    {
        registered_messages[registered_count] = strdup(name);
        id = 0xC000 + registered_count++;
    }
    pthread_mutex_unlock(&message_lock);
    return id;
}

int RegisterWindowMessageA(const char *name) { return RegisterWindowMessage(name); }

/* No other window listens on this machine: the post succeeds with no receiver. */
int PostMessage(void *hwnd, int msg, void *wparam, void *lparam) { return 1; }

/* No window procedure handles the message here: the result is 0, as for an unhandled message. */
int SendMessage(void *hwnd, int msg, void *wparam, void *lparam) { return 0; }

int ReleaseCapture(void) { return 1; }

void *GetForegroundWindow(void) { return NULL; }

/* ---- winmm: the Linux timer already has fine resolution ---- */

unsigned int timeBeginPeriod(unsigned int period) { return 0; }

unsigned int timeEndPeriod(unsigned int period) { return 0; }

/* ---- kernel32 ---- */

/* The pseudo-handle of the calling thread, as on Windows. */
void *GetCurrentThread(void) { return (void *)(intptr_t)-2; }

/* Pins the calling thread to the CPUs of the mask; returns the previous mask, 0 on failure. */
uintptr_t SetThreadAffinityMask(void *thread, uintptr_t mask)
{
    cpu_set_t old_set, new_set;
    uintptr_t old_mask = 0;
    if (sched_getaffinity(0, sizeof(old_set), &old_set) != 0)
    {
        return 0;
    }
    CPU_ZERO(&new_set);
    for (int cpu = 0; cpu < (int)(sizeof(uintptr_t) * 8); cpu++)
    {
        if (CPU_ISSET(cpu, &old_set))
        {
            old_mask |= (uintptr_t)1 << cpu;
        }
        if (mask & ((uintptr_t)1 << cpu))
        {
            CPU_SET(cpu, &new_set);
        }
    }
    if (sched_setaffinity(0, sizeof(new_set), &new_set) != 0)
    {
        return 0;
    }
    return old_mask;
}

static unsigned int execution_state = 0x80000000u; /* ES_CONTINUOUS */

/* Keeps the requested state; returns the previous one. */
unsigned int SetThreadExecutionState(unsigned int flags)
{
    unsigned int previous = execution_state;
    if (flags & 0x80000000u)
    {
        execution_state = flags;
    }
    return previous;
}

static char *dll_directory;

/* Keeps the last directory set; the loader here finds libraries beside the assemblies. */
int SetDllDirectory(const char *path)
{
    free(dll_directory);
    dll_directory = path ? strdup(path) : NULL;
    return 1;
}

/* ---- ntdll ---- */

unsigned int NtGetCurrentProcessorNumber(void)
{
    int cpu = sched_getcpu();
    return cpu < 0 ? 0 : (unsigned int)cpu;
}
