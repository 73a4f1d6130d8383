/*
 * Stand-in for DataPlugin.dll, the analytics service, which cannot be had here. Each tracked event
 * becomes one line, appended to the file that the environment variable DATAPLUGIN_EVENTS_FILE
 * names: category, action, label, value and every key=value pair, tab-separated. The strings of
 * the call come as UTF-16 (CharSet.Unicode); ParamPair's LPStr fields come as UTF-8 from Mono.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

typedef struct
{
    const char *Key;
    const char *Value;
} ParamPair;

static pthread_mutex_t write_lock = PTHREAD_MUTEX_INITIALIZER;

static void put_utf16(FILE *file, const uint16_t *text)
{
    for (; text && *text; text++)
    {
        uint32_t c = *text;
        if (c >= 0xD800 && c < 0xDC00 && text[1] >= 0xDC00 && text[1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*++text - 0xDC00);
        if (c < 0x80)
            fputc(c, file);
        else if (c < 0x800)
            fprintf(file, "%c%c", 0xC0 | c >> 6, 0x80 | (c & 0x3F));
        else if (c < 0x10000)
            fprintf(file, "%c%c%c", 0xE0 | c >> 12, 0x80 | (c >> 6 & 0x3F), 0x80 | (c & 0x3F));
        else
            fprintf(file, "%c%c%c%c", 0xF0 | c >> 18, 0x80 | (c >> 12 & 0x3F), 0x80 | (c >> 6 & 0x3F), 0x80 | (c & 0x3F));
    }
}

int LM_Initd(void)
{
    return 0;
}

int LM_Finish(void)
{
    return 0;
}

unsigned int LM_TrackEvent(const uint16_t *category, const uint16_t *action, const uint16_t *label, int labelValue, int pairCount, const ParamPair *pairs)
{
    const char *path = getenv("DATAPLUGIN_EVENTS_FILE");
    if (!path)
        return 1;
    pthread_mutex_lock(&write_lock);
    FILE *file = fopen(path, "a");
    if (file)
    {
        put_utf16(file, category);
        fputc('\t', file);
        put_utf16(file, action);
        fputc('\t', file);
        put_utf16(file, label);
        fprintf(file, "\t%d", labelValue);
        for (int i = 0; i < pairCount; i++)
            fprintf(file, "\t%s=%s", pairs[i].Key ? pairs[i].Key : "", pairs[i].Value ? pairs[i].Value : "");
        fputc('\n', file);
        fclose(file);
    }
    pthread_mutex_unlock(&write_lock);
    return file ? 0 : 1;
}
