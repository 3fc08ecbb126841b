/* Stand-in for the product's installer engine extsetup.dll (a host program's library, not rebuilt):
 * a small reader and writer of plain ini files ("[Section]" lines and "Key=Value" lines) that the
 * settings file and the patch .inf files below are kept in. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include "inifile.h"

static char *read_all(const char *path)
{
    FILE *f = fopen(path, "rb");
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *buf = malloc(n + 1);
    size_t got = fread(buf, 1, n, f);
    buf[got] = 0;
    fclose(f);
    return buf;
}

static void trim(char *s)
{
    size_t n = strlen(s);
    while (n && (s[n - 1] == '\r' || s[n - 1] == '\n' || s[n - 1] == ' ' || s[n - 1] == '\t')) s[--n] = 0;
    size_t i = 0;
    while (s[i] == ' ' || s[i] == '\t') i++;
    if (i) memmove(s, s + i, n - i + 1);
}

int ini_get(const char *path, const char *section, const char *key, char *out, int size)
{
    if (size > 0) out[0] = 0;
    char *text = read_all(path);
    if (!text) return 0;
    int found = 0, in_section = 0;
    char *save = NULL;
    for (char *line = strtok_r(text, "\n", &save); line; line = strtok_r(NULL, "\n", &save)) {
        trim(line);
        if (line[0] == '[') {
            char *end = strchr(line, ']');
            if (end) *end = 0;
            in_section = strcasecmp(line + 1, section) == 0;
        } else if (in_section) {
            char *eq = strchr(line, '=');
            if (!eq) continue;
            *eq = 0;
            trim(line);
            if (strcasecmp(line, key) == 0) {
                char *value = eq + 1;
                trim(value);
                if (size > 0) {
                    strncpy(out, value, size - 1);
                    out[size - 1] = 0;
                }
                found = 1;
                break;
            }
        }
    }
    free(text);
    return found;
}

int ini_set(const char *path, const char *section, const char *key, const char *value)
{
    char *text = read_all(path);
    size_t cap = (text ? strlen(text) : 0) + strlen(section) + strlen(key) + (value ? strlen(value) : 0) + 16;
    char *out = malloc(cap);
    out[0] = 0;
    int in_section = 0, done = 0, seen = 0;
    if (text) {
        char *save = NULL;
        for (char *line = strtok_r(text, "\n", &save); line; line = strtok_r(NULL, "\n", &save)) {
            char copy[4096];
            strncpy(copy, line, sizeof copy - 1);
            copy[sizeof copy - 1] = 0;
            trim(copy);
            if (copy[0] == '[') {
                if (in_section && !done && value) {
                    sprintf(out + strlen(out), "%s=%s\n", key, value);
                    done = 1;
                }
                char *end = strchr(copy, ']');
                if (end) *end = 0;
                in_section = strcasecmp(copy + 1, section) == 0;
                seen |= in_section;
            } else if (in_section && !done) {
                char *eq = strchr(copy, '=');
                if (eq) {
                    *eq = 0;
                    trim(copy);
                    if (strcasecmp(copy, key) == 0) {
                        if (value) sprintf(out + strlen(out), "%s=%s\n", key, value);
                        done = 1;
                        continue;
                    }
                }
            }
            trim(line);
            if (line[0]) sprintf(out + strlen(out), "%s\n", line);
        }
        free(text);
    }
    if (!done && value) {
        if (!seen) sprintf(out + strlen(out), "[%s]\n", section);
        sprintf(out + strlen(out), "%s=%s\n", key, value);
    }
    FILE *f = fopen(path, "wb");
    if (!f) {
        free(out);
        return 0;
    }
    fputs(out, f);
    fclose(f);
    free(out);
    return 1;
}
