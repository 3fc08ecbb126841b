/* Stand-in for the ini-file functions of kernel32.dll (ANSI forms), as 003, 008 and 012 import them:
   GetPrivateProfileString, GetPrivateProfileInt, WritePrivateProfileString, WritePrivateProfileSection
   (exported under these import names; Windows' own are the ...A forms).
   Each call reads the file itself; a write rewrites it whole (CRLF lines). Sections and keys match
   without regard to case, names and values are trimmed, quotes around a value are dropped. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct { char **line; int count; } Ini;

static char *unix_path(const char *file)
{
    char *p = strdup(file), *c;
    for (c = p; *c; c++) if (*c == '\\') *c = '/';
    return p;
}

static int ini_load(const char *file, Ini *ini)
{
    char *path = unix_path(file), *text, *s, *e;
    FILE *f = fopen(path, "rb");
    long n;
    free(path);
    ini->line = NULL; ini->count = 0;
    if (!f) return 0;
    fseek(f, 0, SEEK_END); n = ftell(f); fseek(f, 0, SEEK_SET);
    text = malloc(n + 1);
    n = (long)fread(text, 1, n, f); text[n] = 0;
    fclose(f);
    ini->line = malloc(sizeof(char *) * (n + 1));
    for (s = text; *s; s = *e ? e + 1 : e) {
        e = s + strcspn(s, "\n");
        ini->line[ini->count] = strndup(s, e - s);
        ini->line[ini->count][strcspn(ini->line[ini->count], "\r")] = 0;
        ini->count++;
    }
    free(text);
    return 1;
}

static int ini_save(const char *file, Ini *ini)
{
    char *path = unix_path(file);
    FILE *f = fopen(path, "wb");
    int i;
    free(path);
    if (!f) return 0;
    for (i = 0; i < ini->count; i++) fprintf(f, "%s\r\n", ini->line[i]);
    return fclose(f) == 0;
}

static void ini_free(Ini *ini)
{
    int i;
    for (i = 0; i < ini->count; i++) free(ini->line[i]);
    free(ini->line);
}

static void ini_insert(Ini *ini, int at, char *text)
{
    ini->line = realloc(ini->line, sizeof(char *) * (ini->count + 1));
    memmove(ini->line + at + 1, ini->line + at, sizeof(char *) * (ini->count - at));
    ini->line[at] = text;
    ini->count++;
}

static void ini_remove(Ini *ini, int from, int to)
{
    int i;
    for (i = from; i < to; i++) free(ini->line[i]);
    memmove(ini->line + from, ini->line + to, sizeof(char *) * (ini->count - to));
    ini->count -= to - from;
}

/* s[0..*len) without surrounding blanks */
static const char *span_trim(const char *s, size_t *len)
{
    while (*len && isspace((unsigned char)*s)) { s++; (*len)--; }
    while (*len && isspace((unsigned char)s[*len - 1])) (*len)--;
    return s;
}

static int same_name(const char *a, size_t alen, const char *b)
{
    size_t blen = strlen(b);
    b = span_trim(b, &blen);
    a = span_trim(a, &alen);
    return alen == blen && strncasecmp(a, b, alen) == 0;
}

/* Name of a section header line "[name]", else NULL */
static const char *section_name(const char *line, size_t *len)
{
    const char *end;
    while (isspace((unsigned char)*line)) line++;
    if (*line != '[' || !(end = strchr(line, ']'))) return NULL;
    *len = end - line - 1;
    return line + 1;
}

/* Key of a line "key=value" (comments and headers have none), else NULL */
static const char *key_name(const char *line, size_t *len)
{
    const char *eq = strchr(line, '=');
    size_t dummy;
    while (isspace((unsigned char)*line)) line++;
    if (!eq || *line == ';' || section_name(line, &dummy)) return NULL;
    *len = eq - line;
    return line;
}

static int find_section(Ini *ini, const char *section)
{
    int i;
    size_t len;
    const char *name;
    for (i = 0; i < ini->count; i++)
        if ((name = section_name(ini->line[i], &len)) && same_name(name, len, section)) return i;
    return -1;
}

/* Line after the last line of the section whose header is at sec */
static int section_end(Ini *ini, int sec)
{
    size_t len;
    for (sec++; sec < ini->count && !section_name(ini->line[sec], &len); sec++) ;
    return sec;
}

static int find_key(Ini *ini, int sec, const char *key)
{
    int i, end = section_end(ini, sec);
    size_t len;
    const char *name;
    for (i = sec + 1; i < end; i++)
        if ((name = key_name(ini->line[i], &len)) && same_name(name, len, key)) return i;
    return -1;
}

/* Appends the header of a new section (after a blank line); returns its line */
static int append_section(Ini *ini, const char *section)
{
    char *text = malloc(strlen(section) + 3);
    if (ini->count > 0 && ini->line[ini->count - 1][0]) ini_insert(ini, ini->count, strdup(""));
    sprintf(text, "[%s]", section);
    ini_insert(ini, ini->count, text);
    return ini->count - 1;
}

/* Copies s[0..len) to buf, cut to size - 1; returns the copied length */
static unsigned copy_out(char *buf, unsigned size, const char *s, size_t len)
{
    if (len > size - 1) len = size - 1;
    memcpy(buf, s, len);
    buf[len] = 0;
    return (unsigned)len;
}

/* Value of section/key as a trimmed span, quotes dropped; NULL when missing */
static const char *lookup(Ini *ini, const char *section, const char *key, size_t *len)
{
    int sec = find_section(ini, section), k;
    const char *v;
    if (sec < 0 || (k = find_key(ini, sec, key)) < 0) return NULL;
    v = strchr(ini->line[k], '=') + 1;
    *len = strlen(v);
    v = span_trim(v, len);
    if (*len >= 2 && (v[0] == '"' || v[0] == '\'') && v[*len - 1] == v[0]) { v++; *len -= 2; }
    return v;
}

unsigned GetPrivateProfileString(const char *section, const char *key, const char *def,
                                  char *buf, unsigned size, const char *file)
{
    Ini ini;
    unsigned pos = 0;
    size_t len = 0;
    int i, sec, end;
    const char *v;
    if (!buf || size == 0) return 0;
    ini_load(file, &ini);
    if (section && key) {
        if (!(v = lookup(&ini, section, key, &len))) {
            v = def ? def : "";
            len = strlen(v);
            while (len && isspace((unsigned char)v[len - 1])) len--;
        }
        pos = copy_out(buf, size, v, len);
    } else {
        /* Listing form: section names (section NULL) or the keys of a section (key NULL),
           each ending with 0, the list with a second 0; cut lists return size - 2 */
        sec = section ? find_section(&ini, section) : -1;
        end = section ? (sec < 0 ? sec : section_end(&ini, sec)) : ini.count;
        for (i = sec + 1; i < end; i++) {
            if (!(v = section ? key_name(ini.line[i], &len) : section_name(ini.line[i], &len))) continue;
            v = span_trim(v, &len);
            if (size < 2 || pos + len + 2 > size) {
                if (size >= 2 && pos < size - 1) copy_out(buf + pos, size - 1 - pos, v, len);
                pos = size >= 2 ? size - 2 : 0;
                break;
            }
            pos += copy_out(buf + pos, (unsigned)len + 1, v, len) + 1;
        }
        buf[pos] = 0;
        if (pos + 1 < size) buf[pos + 1] = 0;
    }
    ini_free(&ini);
    return pos;
}

int GetPrivateProfileInt(const char *section, const char *key, int def, const char *file)
{
    Ini ini;
    size_t len = 0;
    const char *v;
    char *num;
    unsigned value = 0, base = 10, digit;
    int neg = 0;
    ini_load(file, &ini);
    v = section && key ? lookup(&ini, section, key, &len) : NULL;
    if (v && len) {
        num = strndup(v, len);
        v = num;
        if (*v == '-' || *v == '+') neg = *v++ == '-';
        if (v[0] == '0' && (v[1] == 'x' || v[1] == 'X')) { base = 16; v += 2; }
        for (; isxdigit((unsigned char)*v); v++) {
            digit = isdigit((unsigned char)*v) ? *v - '0' : (unsigned)(tolower((unsigned char)*v) - 'a' + 10);
            if (digit >= base) break;
            value = value * base + digit;
        }
        free(num);
        def = neg ? -(int)value : (int)value;
    }
    ini_free(&ini);
    return def;
}

/* value NULL deletes the key, key NULL the whole section; a missing file or section is created */
int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    Ini ini;
    int sec, k, ok = 1, end;
    size_t len;
    char *text;
    if (!section || !file) return 0;
    ini_load(file, &ini);
    sec = find_section(&ini, section);
    if (!key || !value) {
        if (sec < 0) { ini_free(&ini); return 1; }
        if (!key) ini_remove(&ini, sec, section_end(&ini, sec));
        else if ((k = find_key(&ini, sec, key)) >= 0) ini_remove(&ini, k, k + 1);
        else { ini_free(&ini); return 1; }
    } else {
        if (sec < 0) sec = append_section(&ini, section);
        if ((k = find_key(&ini, sec, key)) >= 0) {
            key = key_name(ini.line[k], &len);
            key = span_trim(key, &len);
        } else {
            len = strlen(key);
            for (end = section_end(&ini, sec); end - 1 > sec && !ini.line[end - 1][0]; end--) ;
            ini_insert(&ini, k = end, NULL);
        }
        text = malloc(len + strlen(value) + 2);
        sprintf(text, "%.*s=%s", (int)len, key, value);
        free(ini.line[k]);
        ini.line[k] = text;
    }
    ok = ini_save(file, &ini);
    ini_free(&ini);
    return ok;
}

/* Replaces the section's lines by the "key=value" strings of a 0-separated, 00-ended list;
   a NULL list deletes the section */
int WritePrivateProfileSection(const char *section, const char *list, const char *file)
{
    Ini ini;
    int sec, at, ok;
    if (!section || !file) return 0;
    if (!list) return WritePrivateProfileString(section, NULL, NULL, file);
    ini_load(file, &ini);
    sec = find_section(&ini, section);
    if (sec < 0) sec = append_section(&ini, section);
    else ini_remove(&ini, sec + 1, section_end(&ini, sec));
    for (at = sec + 1; *list; list += strlen(list) + 1) ini_insert(&ini, at++, strdup(list));
    ok = ini_save(file, &ini);
    ini_free(&ini);
    return ok;
}
