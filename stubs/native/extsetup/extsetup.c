/* Stand-in for the product's installer engine extsetup.dll (a host program's library, not rebuilt).
 * NetGetSetting/NetWriteSetting keep the network settings in the plain file extsetup.ini next to
 * this library, in the section [Application] or, with ASETTING_FLAG_SERVICE_CONTEXT, [Service]
 * (ASETTING_FLAG_ISETUP_CONTEXT: [ISetup]). The ISetup* functions read a patch .inf in ini form:
 * [Patch] Title=, Date=, Dependencies= (';'-separated .inf names), Status= (1 = to be installed). */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdio.h>
#include <string.h>
#include "inifile.h"

#define FLAG_ISETUP_CONTEXT 0x08
#define FLAG_SERVICE_CONTEXT 0x10
#define SETTING_BUFFER 1024

static const char *key_names[] = {
    "ProxyEnable", "ProxyServer", "ProxyOverride", "ProxyUser", "ProxyPassword", "Https",
    "HttpReload", "Schema", "Dir", "Offline", "HttpHost", "FtpHost", "Files", "HttpsHost"
};

static void settings_path(char *out, size_t size)
{
    Dl_info info;
    const char *dir_end = NULL;
    if (dladdr((void *)settings_path, &info) && info.dli_fname) dir_end = strrchr(info.dli_fname, '/');
    if (dir_end)
        snprintf(out, size, "%.*s/extsetup.ini", (int)(dir_end - info.dli_fname), info.dli_fname);
    else
        snprintf(out, size, "extsetup.ini");
}

static const char *context(unsigned int flags)
{
    if (flags & FLAG_SERVICE_CONTEXT) return "Service";
    if (flags & FLAG_ISETUP_CONTEXT) return "ISetup";
    return "Application";
}

/* Returns 1 when the setting is stored in the context, else 0 and an empty string. */
int NetGetSetting(int key, char *setting, unsigned int flags)
{
    char path[4096];
    if (key < 0 || key >= (int)(sizeof key_names / sizeof *key_names)) {
        setting[0] = 0;
        return 0;
    }
    settings_path(path, sizeof path);
    return ini_get(path, context(flags), key_names[key], setting, SETTING_BUFFER);
}

/* A NULL setting removes the key from the context. */
int NetWriteSetting(int key, const char *setting, unsigned int flags)
{
    char path[4096];
    if (key < 0 || key >= (int)(sizeof key_names / sizeof *key_names)) return 0;
    settings_path(path, sizeof path);
    return ini_set(path, context(flags), key_names[key], setting);
}

int ISetupIsValidPatch(const char *inf)
{
    char title[8];
    return ini_get(inf, "Patch", "Title", title, sizeof title);
}

int ISetupGetTitle(char *value, int size, const char *inf)
{
    return ini_get(inf, "Patch", "Title", value, size);
}

int ISetupGetDate(char *value, int size, const char *inf)
{
    return ini_get(inf, "Patch", "Date", value, size);
}

/* An .inf without dependencies gives an empty list. The caller checks the last error too. */
int ISetupGetDependencies(char *value, int size, const char *inf)
{
    ini_get(inf, "Patch", "Dependencies", value, size);
    errno = 0;
    return ISetupIsValidPatch(inf);
}

int ISetupGetPatchStatus(const char *inf)
{
    char status[16];
    return ini_get(inf, "Patch", "Status", status, sizeof status) && strcmp(status, "1") == 0;
}

int ISetupSetPatchStatus(const char *inf, int installationEnabled)
{
    return ini_set(inf, "Patch", "Status", installationEnabled ? "1" : "0");
}
