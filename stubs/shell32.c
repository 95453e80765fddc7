/*
 * Stand-in for shell32.dll (the Windows shell), which Mono lacks.
 * Built by build.sh into bin/libshell32.so; Mono finds it for DllImport("shell32.dll")
 * through LD_LIBRARY_PATH. Strings are UTF-16 (CharSet.Unicode: 2-byte characters, also
 * on Linux). What SHChangeNotify and PickIconDlg are asked is appended as one line to
 * $STUBS_LOG (default $HOME/stubs.log).
 *
 * SHChangeNotify: tells Explorer that something changed (e.g. SHCNE_ASSOCCHANGED). There is
 *   no Explorer here, so it records the event id and flags.
 * PickIconDlg: the "Change Icon" dialog. There is no shell dialog here, so the user "picks"
 *   the icon the dialog was offered: it records it and returns 1 (OK) leaving the path and
 *   index unchanged.
 * ExtractIconEx: extracts icons from an .exe/.dll/.ico. Windows resources cannot be read
 *   here, so it returns 0: "no icon".
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

/* Appends "text" plus a newline to $STUBS_LOG, else $HOME/stubs.log. */
static void record(const char *text)
{
    char path[4096];
    const char *log = getenv("STUBS_LOG");
    FILE *f;
    if (!log || !*log) {
        const char *home = getenv("HOME");
        snprintf(path, sizeof path, "%s/stubs.log", home ? home : ".");
        log = path;
    }
    f = fopen(log, "a");
    if (!f)
        return;
    fprintf(f, "%s\n", text);
    fclose(f);
}

/* Converts a zero-terminated UTF-16 string to UTF-8 in out (size bytes, truncated). */
static void utf16_to_utf8(const uint16_t *s, char *out, size_t size)
{
    size_t n = 0;
    while (s && *s) {
        uint32_t c = *s++;
        char b[4];
        size_t len, i;
        if (c >= 0xD800 && c < 0xDC00 && *s >= 0xDC00 && *s < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*s++ - 0xDC00);
        if (c < 0x80) { b[0] = (char)c; len = 1; }
        else if (c < 0x800) { b[0] = (char)(0xC0 | c >> 6); b[1] = (char)(0x80 | (c & 0x3F)); len = 2; }
        else if (c < 0x10000) { b[0] = (char)(0xE0 | c >> 12); b[1] = (char)(0x80 | (c >> 6 & 0x3F)); b[2] = (char)(0x80 | (c & 0x3F)); len = 3; }
        else { b[0] = (char)(0xF0 | c >> 18); b[1] = (char)(0x80 | (c >> 12 & 0x3F)); b[2] = (char)(0x80 | (c >> 6 & 0x3F)); b[3] = (char)(0x80 | (c & 0x3F)); len = 4; }
        if (n + len >= size)
            break;
        for (i = 0; i < len; i++)
            out[n++] = b[i];
    }
    out[n] = 0;
}

void SHChangeNotify(int32_t wEventId, uint32_t uFlags, const void *dwItem1, const void *dwItem2)
{
    char line[128];
    (void)dwItem1;
    (void)dwItem2;
    snprintf(line, sizeof line, "SHChangeNotify: event 0x%08X flags 0x%04X", (uint32_t)wEventId, uFlags);
    record(line);
}

int32_t PickIconDlg(void *hwnd, uint16_t *pszIconPath, uint32_t cchIconPath, int32_t *piIconIndex)
{
    char path[2048], line[2200];
    (void)hwnd;
    (void)cchIconPath;
    utf16_to_utf8(pszIconPath, path, sizeof path);
    snprintf(line, sizeof line, "PickIconDlg: %s,%d", path, piIconIndex ? *piIconIndex : 0);
    record(line);
    return 1;
}

uint32_t ExtractIconEx(const uint16_t *lpszFile, int32_t nIconIndex, void **phiconLarge, void **phiconSmall, uint32_t nIcons)
{
    (void)lpszFile;
    (void)nIconIndex;
    (void)phiconLarge;
    (void)phiconSmall;
    (void)nIcons;
    return 0;
}
