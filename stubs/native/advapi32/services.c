/* Stand-in for the Windows service manager (advapi32.dll service calls; a host, not rebuilt). Each
 * service is a plain file services/<name>.svc next to this library holding its binary path, display
 * name and state (1 stopped, 4 running). Nothing is really started: StartService and ControlService
 * only change the stored state, so the status that the callers show follows what they did. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_SERVICE_DOES_NOT_EXIST 1060
#define ERROR_SERVICE_ALREADY_RUNNING 1056
#define ERROR_SERVICE_NOT_ACTIVE 1062
#define ERROR_SERVICE_EXISTS 1073
#define SERVICE_STOPPED 1
#define SERVICE_RUNNING 4
#define SERVICE_CONTROL_STOP 1

typedef struct { char name[256]; } service_handle;

typedef struct {
    uint32_t type, state, controls, exit_code, service_exit_code, checkpoint, wait_hint;
} service_status;

typedef struct {
    uint32_t service_type, start_type, error_control;
    uint16_t *binary_path, *load_order_group;
    uint32_t tag_id;
    uint16_t *dependencies, *service_start_name, *display_name;
} query_service_config;

static void service_file(const char *name, char *out, size_t size)
{
    Dl_info info;
    const char *slash = NULL;
    if (dladdr((void *)service_file, &info) && info.dli_fname) slash = strrchr(info.dli_fname, '/');
    int dir_len = slash ? (int)(slash - info.dli_fname) : 1;
    const char *dir = slash ? info.dli_fname : ".";
    char folder[4096];
    snprintf(folder, sizeof folder, "%.*s/services", dir_len, dir);
    mkdir(folder, 0755);
    snprintf(out, size, "%s/%s.svc", folder, name);
}

static int load(const char *name, char *binary, char *display, int *state)
{
    char path[4096], line[4096];
    service_file(name, path, sizeof path);
    FILE *f = fopen(path, "r");
    if (!f) return 0;
    binary[0] = display[0] = 0;
    *state = SERVICE_STOPPED;
    if (fgets(line, sizeof line, f)) { line[strcspn(line, "\r\n")] = 0; strcpy(binary, line); }
    if (fgets(line, sizeof line, f)) { line[strcspn(line, "\r\n")] = 0; strcpy(display, line); }
    if (fgets(line, sizeof line, f)) *state = atoi(line);
    fclose(f);
    return 1;
}

static int store(const char *name, const char *binary, const char *display, int state)
{
    char path[4096];
    service_file(name, path, sizeof path);
    FILE *f = fopen(path, "w");
    if (!f) return 0;
    fprintf(f, "%s\n%s\n%d\n", binary, display, state);
    fclose(f);
    return 1;
}

static int fail(int error)
{
    errno = error;
    return 0;
}

void *OpenSCManager(const char *machine, const char *database, int access)
{
    static int manager;
    errno = 0;
    return &manager;
}

void *OpenService(void *manager, const char *name, int access)
{
    char binary[4096], display[4096];
    int state;
    if (!manager || !name || !load(name, binary, display, &state)) {
        errno = ERROR_SERVICE_DOES_NOT_EXIST;
        return NULL;
    }
    service_handle *h = calloc(1, sizeof *h);
    strncpy(h->name, name, sizeof h->name - 1);
    errno = 0;
    return h;
}

void *CreateService(void *manager, const char *name, const char *display_name, int access, int type,
                    int start_type, int error_control, const char *binary, const char *group,
                    void *tag, const char *dependencies, const char *account, const char *password)
{
    char old_binary[4096], old_display[4096];
    int state;
    if (load(name, old_binary, old_display, &state)) {
        errno = ERROR_SERVICE_EXISTS;
        return NULL;
    }
    if (!store(name, binary ? binary : "", display_name ? display_name : name, SERVICE_STOPPED)) return NULL;
    return OpenService(manager, name, access);
}

void CloseServiceHandle(void *handle)
{
    if (handle && handle != OpenSCManager(NULL, NULL, 0)) free(handle);
}

int DeleteService(service_handle *h)
{
    char path[4096];
    service_file(h->name, path, sizeof path);
    if (unlink(path) != 0) return fail(ERROR_SERVICE_DOES_NOT_EXIST);
    errno = 0;
    return 1;
}

int QueryServiceStatus(service_handle *h, service_status *status)
{
    char binary[4096], display[4096];
    int state;
    if (!load(h->name, binary, display, &state)) return fail(ERROR_SERVICE_DOES_NOT_EXIST);
    memset(status, 0, sizeof *status);
    status->type = 0x10;
    status->state = state;
    errno = 0;
    return 1;
}

static int set_state(service_handle *h, int from, int to, int error)
{
    char binary[4096], display[4096];
    int state;
    if (!load(h->name, binary, display, &state)) return fail(ERROR_SERVICE_DOES_NOT_EXIST);
    if (state != from) return fail(error);
    if (!store(h->name, binary, display, to)) return 0;
    errno = 0;
    return 1;
}

int StartService(service_handle *h, int argc, const char **argv)
{
    return set_state(h, SERVICE_STOPPED, SERVICE_RUNNING, ERROR_SERVICE_ALREADY_RUNNING);
}

/* STOP stops a running service; the service's own control codes (128..255) reach a running one. */
int ControlService(service_handle *h, int control, service_status *status)
{
    int ok = control == SERVICE_CONTROL_STOP
        ? set_state(h, SERVICE_RUNNING, SERVICE_STOPPED, ERROR_SERVICE_NOT_ACTIVE)
        : set_state(h, SERVICE_RUNNING, SERVICE_RUNNING, ERROR_SERVICE_NOT_ACTIVE);
    if (ok && status) QueryServiceStatus(h, status);
    return ok;
}

static uint16_t *put_wide(uint16_t *at, const char *s)
{
    /* UTF-8 to UTF-16 for the characters of the basic plane. */
    const unsigned char *p = (const unsigned char *)s;
    while (*p) {
        if (*p < 0x80) *at++ = *p++;
        else if ((*p & 0xE0) == 0xC0 && p[1]) { *at++ = ((p[0] & 0x1F) << 6) | (p[1] & 0x3F); p += 2; }
        else if ((*p & 0xF0) == 0xE0 && p[1] && p[2]) { *at++ = ((p[0] & 0x0F) << 12) | ((p[1] & 0x3F) << 6) | (p[2] & 0x3F); p += 3; }
        else p++;
    }
    *at++ = 0;
    return at;
}

int QueryServiceConfig(service_handle *h, query_service_config *config, uint32_t size, uint32_t *needed)
{
    char binary[4096], display[4096];
    int state;
    if (!load(h->name, binary, display, &state)) return fail(ERROR_SERVICE_DOES_NOT_EXIST);
    uint32_t want = sizeof *config + 2 * (strlen(binary) + strlen(display) + 8);
    *needed = want;
    if (!config || size < want) return fail(ERROR_INSUFFICIENT_BUFFER);
    memset(config, 0, sizeof *config);
    config->service_type = 0x10;
    config->start_type = 2;
    config->error_control = 1;
    uint16_t *text = (uint16_t *)(config + 1);
    config->binary_path = text;
    text = put_wide(text, binary);
    config->display_name = text;
    text = put_wide(text, display);
    config->load_order_group = config->dependencies = config->service_start_name = text;
    put_wide(text, "");
    errno = 0;
    return 1;
}
