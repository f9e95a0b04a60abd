/* Stand-in for Windows' kernel32 profile functions, WritePrivateProfileString and
   GetPrivateProfileString, in the forms that IniFile (src/ContentMapper/Utilities/IniFile.cs)
   declares. ContentMapper.csproj builds it into libkernel32.so where the OS is not Windows.
   Every call reads, and a write rewrites, the INI file itself. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* The whole file as a string; a file that can't be read gives "". */
static char *read_file(const char *path)
{
    FILE *f = fopen(path, "rb");
    long size = 0;
    char *text;

    if (f && fseek(f, 0, SEEK_END) == 0 && (size = ftell(f)) < 0)
        size = 0;
    text = calloc(size + 1, 1);
    if (f)
    {
        rewind(f);
        text[fread(text, 1, size, f)] = '\0';
        fclose(f);
    }
    return text;
}

/* Copies the line at *pos into line, moves *pos past it and parses the copy:
   1 for "[name]", 2 for "name=value" (both trimmed), 0 for anything else. */
static int next_line(const char **pos, char *line, char **name, char **value)
{
    size_t n = strcspn(*pos, "\n");
    char *end;

    memcpy(line, *pos, n);
    line[n] = '\0';
    *pos += n + ((*pos)[n] == '\n');
    while (isspace((unsigned char)*line))
        line++;
    end = line + strlen(line);
    while (end > line && isspace((unsigned char)end[-1]))
        *--end = '\0';
    if (*line == '[' && (end = strchr(line, ']')))
    {
        *end = '\0';
        *name = line + 1;
        return 1;
    }
    if (*line == ';' || !(end = strchr(line, '=')))
        return 0;
    for (*value = end + 1; isspace((unsigned char)**value); ++*value)
        ;
    while (end > line && isspace((unsigned char)end[-1]))
        end--;
    *end = '\0';
    *name = line;
    return 2;
}

/* Sets key=value in [section], adding the file, the section or the key where missing;
   a NULL value removes the key. */
long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    char *text = read_file(file), *line = malloc(strlen(text) + 1), *name, *old;
    const char *pos = text, *start;
    int kind, in_section = 0, done = 0;
    FILE *f = fopen(file, "wb");

    while (f && *pos)
    {
        start = pos;
        kind = next_line(&pos, line, &name, &old);
        if (kind == 1)
        {
            if (in_section && !done && value)
                done = fprintf(f, "%s=%s\n", key, value);
            in_section = !strcasecmp(name, section);
        }
        if (kind == 2 && in_section && !done && !strcasecmp(name, key))
            done = !value || fprintf(f, "%s=%s\n", key, value);
        else
            fwrite(start, 1, pos - start, f);
    }
    if (f && !done && value)
    {
        if (*text && pos[-1] != '\n')
            fputc('\n', f);
        if (!in_section)
            fprintf(f, "[%s]\n", section);
        fprintf(f, "%s=%s\n", key, value);
    }
    free(line);
    free(text);
    return f && fclose(f) == 0;
}

/* Copies key's value (or def) into buffer; with section NULL lists the section names, with key NULL
   the keys of section, each ended by '\0' and the list by one more. Returns the length copied
   without the final '\0', size - 2 where a list doesn't fit. */
int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *buffer, int size, const char *file)
{
    char *text = read_file(file), *line = malloc(strlen(text) + 1), *name, *value;
    const char *pos = text;
    int kind, in_section = 0, len = 0, n;

    for (def = def ? def : ""; *pos;)
    {
        kind = next_line(&pos, line, &name, &value);
        if (kind == 1)
            in_section = section && !strcasecmp(name, section);
        if (section && key)
        {
            if (kind == 2 && in_section && !strcasecmp(name, key))
            {
                def = value;
                break;
            }
        }
        else if (section ? kind == 2 && in_section : kind == 1)
        {
            n = strlen(name) + 1;
            if (len + n + 1 > size)
            {
                memcpy(buffer + len, name, size - 2 - len);
                len = size - 2;
                buffer[len + 1] = '\0';
                break;
            }
            memcpy(buffer + len, name, n);
            len += n;
        }
    }
    if (section && key)
    {
        n = strlen(def);
        len = n < size ? n : size - 1;
        memcpy(buffer, def, len);
    }
    buffer[len] = '\0';
    free(line);
    free(text);
    return len;
}
