/* Stand-in for extsetup.dll: plain ini file access (see inifile.c). */
int ini_get(const char *path, const char *section, const char *key, char *out, int size);
int ini_set(const char *path, const char *section, const char *key, const char *value);
