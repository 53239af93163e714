/*
 * Stand-in for the Windows sound device and the parts of winmm.dll, user32.dll and kernel32.dll
 * that 019_EvvofenAudio (and 020 through it) call. Mono maps those libraries to this one through
 * Evvofen.Audio.dll.config. There is one output and one input device: played buffers are consumed
 * in real time and dropped; recorded buffers are filled with silence in real time.
 * The user32 part is a per-thread message queue behind message-only window handles.
 * Build: gcc -shared -fPIC -o libwinmm.so winmm.c -lpthread
 */
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define MMSYSERR_NOERROR 0
#define MMSYSERR_BADDEVICEID 2
#define MMSYSERR_NOTSUPPORTED 8
#define MMSYSERR_INVALPARAM 11
#define WAVERR_STILLPLAYING 33
#define WHDR_DONE 1u
#define WHDR_PREPARED 2u
#define WHDR_INQUEUE 0x10u
#define WOM_OPEN 0x3BB
#define WOM_CLOSE 0x3BC
#define WOM_DONE 0x3BD
#define WIM_OPEN 0x3BE
#define WIM_CLOSE 0x3BF
#define WIM_DATA 0x3C0
#define WM_QUIT 0x12
#define QUEUE_SIZE 256

#pragma pack(push, 2)
typedef struct { uint16_t wFormatTag, nChannels; uint32_t nSamplesPerSec, nAvgBytesPerSec; uint16_t nBlockAlign, wBitsPerSample, cbSize; } WAVEFORMATEX;
#pragma pack(pop)

typedef struct WAVEHDR { char *lpData; uint32_t dwBufferLength, dwBytesRecorded; uintptr_t dwUser; uint32_t dwFlags, dwLoops; struct WAVEHDR *lpNext; uintptr_t reserved; } WAVEHDR;
typedef struct { uint16_t wMid, wPid; uint32_t vDriverVersion; char szPname[32]; uint32_t dwFormats; uint16_t wChannels, wReserved1; uint32_t dwSupport; } WAVEOUTCAPS;
typedef struct { uint16_t wMid, wPid; uint32_t vDriverVersion; char szPname[32]; uint32_t dwFormats; uint16_t wChannels, wReserved1; } WAVEINCAPS;
typedef void (*waveProc)(void *, uint32_t, uintptr_t, uintptr_t, uintptr_t);

typedef struct {
    int input, started, closing;
    WAVEFORMATEX fmt;
    waveProc callback;
    uintptr_t instance;
    WAVEHDR *queue[QUEUE_SIZE];
    int head, count;
    pthread_t thread;
    pthread_mutex_t lock;
    pthread_cond_t changed;
} Device;

static void notify(Device *d, uint32_t msg, WAVEHDR *hdr) {
    if (d->callback) d->callback(d, msg, d->instance, (uintptr_t)hdr, 0);
}

static void finish(Device *d, WAVEHDR *hdr) {
    hdr->dwFlags = (hdr->dwFlags & ~WHDR_INQUEUE) | WHDR_DONE;
    notify(d, d->input ? WIM_DATA : WOM_DONE, hdr);
}

/* Takes the head buffer once its playing (or recording) time has passed. */
static void *device_thread(void *arg) {
    Device *d = arg;
    pthread_mutex_lock(&d->lock);
    while (!d->closing) {
        if (d->count == 0 || (d->input && !d->started)) { pthread_cond_wait(&d->changed, &d->lock); continue; }
        WAVEHDR *hdr = d->queue[d->head];
        double seconds = d->fmt.nAvgBytesPerSec ? (double)hdr->dwBufferLength / d->fmt.nAvgBytesPerSec : 0;
        struct timespec until;
        clock_gettime(CLOCK_REALTIME, &until);
        until.tv_sec += (time_t)seconds;
        until.tv_nsec += (long)((seconds - (time_t)seconds) * 1e9);
        if (until.tv_nsec >= 1000000000L) { until.tv_sec++; until.tv_nsec -= 1000000000L; }
        int r = 0;
        while (!d->closing && d->count > 0 && d->queue[d->head] == hdr && r != ETIMEDOUT)
            r = pthread_cond_timedwait(&d->changed, &d->lock, &until);
        if (r != ETIMEDOUT || d->closing || d->count == 0 || d->queue[d->head] != hdr) continue;
        d->head = (d->head + 1) % QUEUE_SIZE;
        d->count--;
        if (d->input) { memset(hdr->lpData, 0, hdr->dwBufferLength); hdr->dwBytesRecorded = hdr->dwBufferLength; }
        pthread_mutex_unlock(&d->lock);
        finish(d, hdr);
        pthread_mutex_lock(&d->lock);
    }
    pthread_mutex_unlock(&d->lock);
    return NULL;
}

static uint32_t open_device(int input, void **phandle, uintptr_t id, const WAVEFORMATEX *fmt, uintptr_t cb, uintptr_t inst) {
    if (id != 0 && id != (uint32_t)-1 && id != (uintptr_t)-1) return MMSYSERR_BADDEVICEID;
    if (!phandle || !fmt) return MMSYSERR_INVALPARAM;
    Device *d = calloc(1, sizeof(Device));
    d->input = input;
    d->fmt = *fmt;
    d->callback = (waveProc)cb;
    d->instance = inst;
    pthread_mutex_init(&d->lock, NULL);
    pthread_cond_init(&d->changed, NULL);
    pthread_create(&d->thread, NULL, device_thread, d);
    *phandle = d;
    notify(d, input ? WIM_OPEN : WOM_OPEN, NULL);
    return MMSYSERR_NOERROR;
}

static uint32_t prepare(WAVEHDR *hdr) { hdr->dwFlags |= WHDR_PREPARED; return MMSYSERR_NOERROR; }

static uint32_t unprepare(WAVEHDR *hdr) {
    if (hdr->dwFlags & WHDR_INQUEUE) return WAVERR_STILLPLAYING;
    hdr->dwFlags &= ~WHDR_PREPARED;
    return MMSYSERR_NOERROR;
}

static uint32_t enqueue(Device *d, WAVEHDR *hdr) {
    if (!(hdr->dwFlags & WHDR_PREPARED)) return MMSYSERR_INVALPARAM;
    pthread_mutex_lock(&d->lock);
    if (d->count == QUEUE_SIZE) { pthread_mutex_unlock(&d->lock); return MMSYSERR_NOTSUPPORTED; }
    hdr->dwFlags = (hdr->dwFlags & ~WHDR_DONE) | WHDR_INQUEUE;
    hdr->dwBytesRecorded = 0;
    d->queue[(d->head + d->count) % QUEUE_SIZE] = hdr;
    d->count++;
    pthread_cond_broadcast(&d->changed);
    pthread_mutex_unlock(&d->lock);
    return MMSYSERR_NOERROR;
}

/* Hands every queued buffer back at once, marked done. */
static uint32_t reset(Device *d) {
    WAVEHDR *pending[QUEUE_SIZE];
    pthread_mutex_lock(&d->lock);
    int n = d->count;
    for (int i = 0; i < n; i++) pending[i] = d->queue[(d->head + i) % QUEUE_SIZE];
    d->count = 0;
    d->started = 0;
    pthread_cond_broadcast(&d->changed);
    pthread_mutex_unlock(&d->lock);
    for (int i = 0; i < n; i++) finish(d, pending[i]);
    return MMSYSERR_NOERROR;
}

static uint32_t close_device(Device *d) {
    pthread_mutex_lock(&d->lock);
    if (d->count > 0) { pthread_mutex_unlock(&d->lock); return WAVERR_STILLPLAYING; }
    d->closing = 1;
    pthread_cond_broadcast(&d->changed);
    pthread_mutex_unlock(&d->lock);
    pthread_join(d->thread, NULL);
    notify(d, d->input ? WIM_CLOSE : WOM_CLOSE, NULL);
    pthread_mutex_destroy(&d->lock);
    pthread_cond_destroy(&d->changed);
    free(d);
    return MMSYSERR_NOERROR;
}

uint32_t waveOutGetNumDevs(void) { return 1; }
int waveInGetNumDevs(void) { return 1; }

uint32_t waveOutGetDevCaps(uintptr_t id, WAVEOUTCAPS *caps, int size) {
    if (id != 0) return MMSYSERR_BADDEVICEID;
    memset(caps, 0, sizeof *caps);
    strcpy(caps->szPname, "Headset Speaker (stand-in)");
    caps->wChannels = 2;
    return MMSYSERR_NOERROR;
}

uint32_t waveInGetDevCaps(int id, WAVEINCAPS *caps, int size) {
    if (id != 0) return MMSYSERR_BADDEVICEID;
    memset(caps, 0, sizeof *caps);
    strcpy(caps->szPname, "Headset Microphone (stand-in)");
    caps->wChannels = 2;
    return MMSYSERR_NOERROR;
}

/* No Core Audio device strings exist here. */
uint32_t waveOutMessage(void *h, uint32_t msg, void *a, void *b) { return MMSYSERR_NOTSUPPORTED; }
uint32_t waveInMessage(void *h, uint32_t msg, void *a, void *b) { return MMSYSERR_NOTSUPPORTED; }

uint32_t waveOutOpen(void **ph, uintptr_t id, const WAVEFORMATEX *fmt, uintptr_t cb, uintptr_t inst, uint32_t flags) { return open_device(0, ph, id, fmt, cb, inst); }
uint32_t waveOutPrepareHeader(void *h, WAVEHDR *hdr, uint32_t size) { return prepare(hdr); }
uint32_t waveOutUnprepareHeader(void *h, WAVEHDR *hdr, uint32_t size) { return unprepare(hdr); }
uint32_t waveOutWrite(void *h, WAVEHDR *hdr, uint32_t size) { return enqueue(h, hdr); }
uint32_t waveOutReset(void *h) { return reset(h); }
uint32_t waveOutClose(void *h) { return close_device(h); }

uint32_t waveInOpen(void **ph, uintptr_t id, const WAVEFORMATEX *fmt, uintptr_t cb, uintptr_t inst, uint32_t flags) { return open_device(1, ph, id, fmt, cb, inst); }
uint32_t waveInPrepareHeader(void *h, WAVEHDR *hdr, uint32_t size) { return prepare(hdr); }
uint32_t waveInUnprepareHeader(void *h, WAVEHDR *hdr, uint32_t size) { return unprepare(hdr); }
uint32_t waveInAddBuffer(void *h, WAVEHDR *hdr, uint32_t size) { return enqueue(h, hdr); }
uint32_t waveInReset(void *h) { return reset(h); }
uint32_t waveInClose(void *h) { return close_device(h); }

uint32_t waveInStart(void *h) {
    Device *d = h;
    pthread_mutex_lock(&d->lock);
    d->started = 1;
    pthread_cond_broadcast(&d->changed);
    pthread_mutex_unlock(&d->lock);
    return MMSYSERR_NOERROR;
}

void RtlZeroMemory(void *destination, size_t length) { memset(destination, 0, length); }

/* user32: window handles are 1-based slots, each a message queue owned by its creating thread. */
typedef struct { void *hwnd; uint32_t message; uintptr_t wParam; intptr_t lParam; uint32_t time; int32_t x, y; } MSG;
typedef struct { int used; pthread_t owner; MSG queue[QUEUE_SIZE]; int head, count; pthread_cond_t changed; } Window;

static Window windows[64];
static pthread_mutex_t windows_lock = PTHREAD_MUTEX_INITIALIZER;

void *CreateWindowEx(uint32_t exStyle, const char *cls, const char *name, uint32_t style, int x, int y, int w, int h, void *parent, void *menu, void *inst, void *param) {
    pthread_mutex_lock(&windows_lock);
    for (int i = 0; i < 64; i++) {
        if (windows[i].used) continue;
        windows[i].used = 1;
        windows[i].owner = pthread_self();
        windows[i].head = windows[i].count = 0;
        pthread_cond_init(&windows[i].changed, NULL);
        pthread_mutex_unlock(&windows_lock);
        return (void *)(intptr_t)(i + 1);
    }
    pthread_mutex_unlock(&windows_lock);
    return NULL;
}

static Window *window_of(void *hwnd) {
    intptr_t i = (intptr_t)hwnd - 1;
    return (i >= 0 && i < 64 && windows[i].used) ? &windows[i] : NULL;
}

int DestroyWindow(void *hwnd) {
    pthread_mutex_lock(&windows_lock);
    Window *w = window_of(hwnd);
    if (w) { w->used = 0; pthread_cond_destroy(&w->changed); }
    pthread_mutex_unlock(&windows_lock);
    return w != NULL;
}

int PostMessage(void *hwnd, uint32_t msg, uintptr_t wParam, intptr_t lParam) {
    pthread_mutex_lock(&windows_lock);
    Window *w = window_of(hwnd);
    if (!w || w->count == QUEUE_SIZE) { pthread_mutex_unlock(&windows_lock); return 0; }
    MSG m = { hwnd, msg, wParam, lParam, 0, 0, 0 };
    w->queue[(w->head + w->count) % QUEUE_SIZE] = m;
    w->count++;
    pthread_cond_broadcast(&w->changed);
    pthread_mutex_unlock(&windows_lock);
    return 1;
}

/* Blocks for the next message of the calling thread's window; 0 on WM_QUIT, -1 without a window. */
int GetMessage(MSG *out, void *hwnd, uint32_t min, uint32_t max) {
    pthread_mutex_lock(&windows_lock);
    Window *w = hwnd ? window_of(hwnd) : NULL;
    for (int i = 0; !w && i < 64; i++)
        if (windows[i].used && pthread_equal(windows[i].owner, pthread_self())) w = &windows[i];
    if (!w) { pthread_mutex_unlock(&windows_lock); return -1; }
    while (w->count == 0) pthread_cond_wait(&w->changed, &windows_lock);
    *out = w->queue[w->head];
    w->head = (w->head + 1) % QUEUE_SIZE;
    w->count--;
    pthread_mutex_unlock(&windows_lock);
    return out->message == WM_QUIT ? 0 : 1;
}
