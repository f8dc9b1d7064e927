/*
 * Stand-in for the two INI functions of Windows' kernel32 that Form_Dallefen.IniFile calls through
 * DllImport("kernel32"): GetPrivateProfileString and WritePrivateProfileString. Built by the build
 * into the output folder as libkernel32.so, which Mono loads for "kernel32". Windows INI rules:
 * section and key names without regard to case, the default when absent, the value cut to the
 * buffer, a write adds or replaces the key and creates the file; backslashes in the path are
 * separators.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

static void local_path(const char *path, char *out, size_t size)
{
    size_t i;
    for (i = 0; path[i] && i + 1 < size; i++)
        out[i] = path[i] == '\\' ? '/' : path[i];
    out[i] = 0;
}

static char *trim(char *text)
{
    char *end;
    while (isspace((unsigned char)*text))
        text++;
    end = text + strlen(text);
    while (end > text && isspace((unsigned char)end[-1]))
        *--end = 0;
    return text;
}

/* The section name of a "[name]" line, or NULL. */
static char *section_of(char *line)
{
    char *text = trim(line);
    char *close;
    if (*text != '[' || (close = strchr(text, ']')) == NULL)
        return NULL;
    *close = 0;
    return trim(text + 1);
}

/* The key of a "key=value" line, with *value set, or NULL. */
static char *key_of(char *line, char **value)
{
    char *eq = strchr(line, '=');
    if (eq == NULL)
        return NULL;
    *eq = 0;
    *value = trim(eq + 1);
    return trim(line);
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *buffer, int size, const char *file)
{
    char path[4096], line[4096], copy[4096];
    const char *found = def ? def : "";
    char *value = NULL;
    int in_section = 0;
    FILE *ini;
    int length;

    if (size <= 0)
        return 0;
    local_path(file, path, sizeof path);
    ini = fopen(path, "r");
    if (ini != NULL) {
        while (fgets(line, sizeof line, ini) != NULL) {
            char *name, *k;
            strcpy(copy, line);
            if ((name = section_of(copy)) != NULL) {
                in_section = strcasecmp(name, section) == 0;
                continue;
            }
            if (in_section && (k = key_of(line, &value)) != NULL && strcasecmp(k, key) == 0) {
                found = value;
                break;
            }
        }
    }
    length = (int)strlen(found);
    if (length > size - 1)
        length = size - 1;
    memcpy(buffer, found, (size_t)length);
    buffer[length] = 0;
    if (ini != NULL)
        fclose(ini);
    return length;
}

long WritePrivateProfileString(const char *section, const char *key, const char *val, const char *file)
{
    char path[4096], line[4096], copy[4096];
    char *out = NULL;
    size_t out_size = 0;
    FILE *mem, *ini;
    int in_section = 0, seen_section = 0, written = 0;

    local_path(file, path, sizeof path);
    mem = open_memstream(&out, &out_size);
    if (mem == NULL)
        return 0;
    ini = fopen(path, "r");
    if (ini != NULL) {
        while (fgets(line, sizeof line, ini) != NULL) {
            char *name, *k, *value;
            strcpy(copy, line);
            if ((name = section_of(copy)) != NULL) {
                if (in_section && !written) {
                    fprintf(mem, "%s=%s\n", key, val);
                    written = 1;
                }
                in_section = strcasecmp(name, section) == 0;
                seen_section |= in_section;
                fputs(line, mem);
                continue;
            }
            strcpy(copy, line);
            if (in_section && (k = key_of(copy, &value)) != NULL && strcasecmp(k, key) == 0) {
                if (!written)
                    fprintf(mem, "%s=%s\n", key, val);
                written = 1;
                continue;
            }
            fputs(line, mem);
            if (line[strlen(line) - 1] != '\n')
                fputc('\n', mem);
        }
        fclose(ini);
    }
    if (!written) {
        if (!seen_section)
            fprintf(mem, "[%s]\n", section);
        fprintf(mem, "%s=%s\n", key, val);
    }
    fclose(mem);
    ini = fopen(path, "w");
    if (ini == NULL) {
        free(out);
        return 0;
    }
    fwrite(out, 1, out_size, ini);
    fclose(ini);
    free(out);
    return 1;
}
