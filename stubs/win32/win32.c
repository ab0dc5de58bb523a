/*
 * Stand-in for the Windows DLLs cocodori.exe calls (user32, setupapi, kernel32 CreateFile, winusb),
 * and for the USB thermal printer behind winusb. Built into one shared object that the build copies
 * beside the programs under every name their DllImports use. Only the functions the code calls.
 *
 * The printer takes the requests of printclass.cs and answers each with its response; every finished
 * job is written as a PBM picture (576 wide, every received row) into $COCODORI_PRINTER_OUT, else
 * the current folder. COCODORI_PRINTER=off: no printer is found. COCODORI_PRINTER_PAPER=0: no paper.
 * COCODORI_PRINTER_PORT names the port it is plugged into, part of its device path (default cocodori).
 */
#include <fcntl.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

/* ---- user32 ---- */

#define MAX_HOTKEYS 64
static struct { void *hwnd; int id; unsigned mod, vk; int used; } hotkeys[MAX_HOTKEYS];
static pthread_mutex_t hk_lock = PTHREAD_MUTEX_INITIALIZER;

int RegisterHotKey(void *hwnd, int id, unsigned mod, unsigned vk)
{
    int i, slot = -1, ok = 0;
    pthread_mutex_lock(&hk_lock);
    for (i = 0; i < MAX_HOTKEYS; i++) {
        if (hotkeys[i].used && hotkeys[i].mod == mod && hotkeys[i].vk == vk) { slot = -2; break; }
        if (!hotkeys[i].used && slot == -1) slot = i;
    }
    if (slot >= 0) {
        hotkeys[slot].hwnd = hwnd; hotkeys[slot].id = id;
        hotkeys[slot].mod = mod; hotkeys[slot].vk = vk; hotkeys[slot].used = 1;
        ok = 1;
    }
    pthread_mutex_unlock(&hk_lock);
    return ok;
}

int UnregisterHotKey(void *hwnd, int id)
{
    int i, ok = 0;
    pthread_mutex_lock(&hk_lock);
    for (i = 0; i < MAX_HOTKEYS; i++)
        if (hotkeys[i].used && hotkeys[i].hwnd == hwnd && hotkeys[i].id == id) { hotkeys[i].used = 0; ok = 1; }
    pthread_mutex_unlock(&hk_lock);
    return ok;
}

/* Test helper: how many hot keys hold this modifier and key (0 or 1). */
int StubHotKeyCount(unsigned mod, unsigned vk)
{
    int i, n = 0;
    pthread_mutex_lock(&hk_lock);
    for (i = 0; i < MAX_HOTKEYS; i++)
        if (hotkeys[i].used && hotkeys[i].mod == mod && hotkeys[i].vk == vk) n++;
    pthread_mutex_unlock(&hk_lock);
    return n;
}

static intptr_t notify_next = 0x100;
void *RegisterDeviceNotification(void *hwnd, void *filter, int flags) { return (void *)(notify_next++); }
int UnregisterDeviceNotification(void *handle) { return 1; }

/* No other windows exist here. */
int EnumWindows(void *callback, int lparam) { return 1; }
int PostMessage(void *hwnd, unsigned msg, void *wparam, void *lparam) { return 0; }

/* ---- setupapi ---- */

static const unsigned char printer_guid[16] = { 0xEF, 0x17, 0x4E, 0x91, 0x14, 0xD8, 0x09, 0x44,
                                                 0xAB, 0xF6, 0x3D, 0xFD, 0xD1, 0xE8, 0xFC, 0xC9 };
static char printer_path[256];

/* The device path, which changes with the port the printer is plugged into. */
static const char *device_path(void)
{
    const char *port = getenv("COCODORI_PRINTER_PORT");
    snprintf(printer_path, sizeof printer_path, "\\\\?\\usb#vid_0000&pid_0000#%s#{914e17ef-d814-4409-abf6-3dfdd1e8fcc9}",
             port && *port ? port : "cocodori");
    return printer_path;
}
static int devinfo_set;

static int printer_present(void)
{
    const char *v = getenv("COCODORI_PRINTER");
    return !(v && strcmp(v, "off") == 0);
}

void *SetupDiGetClassDevs(const void *guid, void *enumerator, void *hwnd, int flags) { return &devinfo_set; }
int SetupDiDestroyDeviceInfoList(void *set) { return 1; }

typedef struct { int32_t cbSize; unsigned char guid[16]; int32_t flags; void *reserved; } SP_DEVICE_INTERFACE_DATA;

int SetupDiEnumDeviceInterfaces(void *set, void *devinfo, const unsigned char *guid, int index, SP_DEVICE_INTERFACE_DATA *data)
{
    if (index != 0 || !printer_present() || memcmp(guid, printer_guid, 16) != 0) return 0;
    memcpy(data->guid, printer_guid, 16);
    data->flags = 1;
    return 1;
}

int SetupDiGetDeviceInterfaceDetail(void *set, SP_DEVICE_INTERFACE_DATA *data, unsigned char *detail, int size, int *required, void *devinfo)
{
    const char *path = device_path();
    int need = 4 + (int)strlen(path) + 1;
    if (required) *required = need;
    if (!detail || size < need) return 0;
    memcpy(detail + 4, path, need - 4);
    return 1;
}

/* ---- kernel32 ---- */

intptr_t CreateFile(const char *name, unsigned access, unsigned share, void *sec, unsigned disp, unsigned flags, void *tmpl)
{
    if (!printer_present() || strcasecmp(name, device_path()) != 0) return -1;   /* no device on another path */
    return open("/dev/null", O_RDWR);   /* a real descriptor: Mono closes handles with close() */
}

/* ---- winusb: the printer ---- */

#define WIDTH_BYTES 72
typedef struct { unsigned char data[16]; unsigned len; } response;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t cond = PTHREAD_COND_INITIALIZER;
static response queue[32];
static unsigned q_head, q_count;
static unsigned abort_gen;               /* a read pending when this moves ends with failure */
static intptr_t open_iface = 0x1000;     /* the interface handle in use; a freed one reads nothing */
static int iface_freed = 1;
static unsigned char *req;               /* bytes of the request being received */
static size_t req_len, req_cap;
static unsigned char *job;               /* rows of the running job */
static size_t job_rows;
static int job_open, job_count;

typedef struct { uint8_t bLength, bDescriptorType, bInterfaceNumber, bAlternateSetting, bNumEndpoints,
                 bInterfaceClass, bInterfaceSubClass, bInterfaceProtocol, iInterface; } USB_INTERFACE_DESCRIPTOR;
typedef struct { int32_t PipeType; uint8_t PipeId; uint16_t MaximumPacketSize; uint8_t Interval; } WINUSB_PIPE_INFORMATION;

static void answer(uint16_t id, uint32_t result, const unsigned char *extra, unsigned extra_len)
{
    response *r = &queue[(q_head + q_count) % 32];
    uint16_t size = (uint16_t)(4 + extra_len);
    memcpy(r->data, &id, 2);
    memcpy(r->data + 2, &size, 2);
    memcpy(r->data + 4, &result, 4);
    if (extra_len) memcpy(r->data + 8, extra, extra_len);
    r->len = 8 + extra_len;
    if (q_count < 32) q_count++;
    pthread_cond_broadcast(&cond);
}

static int paper_set(void)
{
    const char *v = getenv("COCODORI_PRINTER_PAPER");
    return !(v && strcmp(v, "0") == 0);
}

static void write_job(void)
{
    char path[4096];
    const char *dir = getenv("COCODORI_PRINTER_OUT");
    FILE *f;
    snprintf(path, sizeof path, "%s/print-%d-%03d.pbm", dir && *dir ? dir : ".", (int)getpid(), ++job_count);
    f = fopen(path, "wb");
    if (!f) return;
    fprintf(f, "P4\n576 %zu\n", job_rows);
    fwrite(job, WIDTH_BYTES, job_rows, f);
    fclose(f);
}

static void handle_request(const unsigned char *p, size_t len)
{
    uint16_t id;
    memcpy(&id, p, 2);
    switch (id) {
    case 0xE101: {  /* mode reset: firmware version 1.2.0.15 */
        uint16_t ver[4] = { 1, 2, 0, 15 };
        answer(0xC301, 0, (const unsigned char *)ver, sizeof ver);
        break;
    }
    case 0xE106: {  /* status: cover closed, paper, no overheat, power, 25 degrees */
        unsigned char st[8] = { 1, 0, 0, 1 };
        uint32_t temp = 25;
        st[1] = (unsigned char)paper_set();
        memcpy(st + 4, &temp, 4);
        answer(0xC306, 0, st, sizeof st);
        break;
    }
    case 0xE102:    /* print start */
        if (!paper_set()) { answer(0xC302, 1, NULL, 0); break; }
        free(job); job = NULL; job_rows = 0; job_open = 1;
        answer(0xC302, 0, NULL, 0);
        break;
    case 0xE103: {  /* data transfer: NumLines rows follow the 8-byte header */
        uint16_t lines;
        memcpy(&lines, p + 4, 2);
        if (job_open && len >= 8 + (size_t)lines * WIDTH_BYTES) {
            job = realloc(job, (job_rows + lines) * WIDTH_BYTES);
            memcpy(job + job_rows * WIDTH_BYTES, p + 8, (size_t)lines * WIDTH_BYTES);
            job_rows += lines;
            answer(0xC303, 0, NULL, 0);
        } else {
            answer(0xC303, 1, NULL, 0);
        }
        break;
    }
    case 0xE104:    /* print end */
        if (job_open) write_job();
        free(job); job = NULL; job_rows = 0; job_open = 0;
        answer(0xC304, 0, NULL, 0);
        break;
    case 0xE105:    /* abort */
        free(job); job = NULL; job_rows = 0; job_open = 0;
        answer(0xC305, 0, NULL, 0);
        break;
    default:
        break;
    }
}

int WinUsb_Initialize(intptr_t device, void **iface)
{
    pthread_mutex_lock(&lock);
    q_head = q_count = 0;
    req_len = 0;
    open_iface++;
    iface_freed = 0;
    *iface = (void *)open_iface;
    pthread_mutex_unlock(&lock);
    return 1;
}

int WinUsb_QueryInterfaceSettings(void *iface, uint8_t alt, USB_INTERFACE_DESCRIPTOR *d)
{
    memset(d, 0, sizeof *d);
    d->bLength = 9; d->bDescriptorType = 4; d->bNumEndpoints = 2; d->bInterfaceClass = 0xFF;
    return 1;
}

int WinUsb_QueryPipe(void *iface, uint8_t alt, uint8_t index, WINUSB_PIPE_INFORMATION *info)
{
    if (index > 1) return 0;
    info->PipeType = 2;                         /* bulk */
    info->PipeId = index == 0 ? 0x81 : 0x01;    /* IN, OUT */
    info->MaximumPacketSize = 64;
    info->Interval = 0;
    return 1;
}

int WinUsb_WritePipe(void *iface, uint8_t pipe, const unsigned char *buf, unsigned len, unsigned *written, void *ov)
{
    pthread_mutex_lock(&lock);
    if (req_len + len > req_cap) { req_cap = (req_len + len) * 2; req = realloc(req, req_cap); }
    memcpy(req + req_len, buf, len);
    req_len += len;
    while (req_len >= 4) {
        uint16_t size;
        size_t total;
        memcpy(&size, req + 2, 2);
        total = 4 + (size_t)size;
        if (req_len < total) break;
        handle_request(req, total);
        memmove(req, req + total, req_len - total);
        req_len -= total;
    }
    pthread_mutex_unlock(&lock);
    if (written) *written = len;
    return 1;
}

int WinUsb_ReadPipe(void *iface, uint8_t pipe, unsigned char *buf, unsigned len, unsigned *read, void *ov)
{
    int ok = 0;
    unsigned gen;
    pthread_mutex_lock(&lock);
    gen = abort_gen;
#define READABLE ((intptr_t)iface == open_iface && !iface_freed && gen == abort_gen)
    while (q_count == 0 && READABLE) pthread_cond_wait(&cond, &lock);
    if (q_count > 0 && READABLE) {
        response *r = &queue[q_head];
        unsigned n = r->len < len ? r->len : len;
        memcpy(buf, r->data, n);
        if (read) *read = n;
        q_head = (q_head + 1) % 32;
        q_count--;
        ok = 1;
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

int WinUsb_AbortPipe(void *iface, uint8_t pipe)
{
    pthread_mutex_lock(&lock);
    abort_gen++;
    pthread_cond_broadcast(&cond);
    pthread_mutex_unlock(&lock);
    return 1;
}

int WinUsb_Free(void *iface)
{
    pthread_mutex_lock(&lock);
    if ((intptr_t)iface == open_iface) iface_freed = 1;
    pthread_cond_broadcast(&cond);
    pthread_mutex_unlock(&lock);
    return 1;
}
