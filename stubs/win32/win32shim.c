/* Stand-in for the Windows API that RegCoreLib calls through DllImport (advapi32, shlwapi, kernel32,
 * shell32, user32), built to libwin32shim.so and mapped by RegCoreLib.dll.config under Mono.
 * Registry calls work on Mono's registry files: HKCU is $HOME/.mono/registry/CurrentUser, HKCR, HKLM
 * and HKU are ClassesRoot, LocalMachine and Users under $MONO_REGISTRY_PATH (default
 * /etc/mono/registry); one folder per key with lower-cased names, its values in values.xml.
 * Strings of CharSet.Unicode imports arrive as UTF-16, the others as UTF-8. A restart request and
 * MoveFileEx's delete-at-reboot are only recorded, as lines of restart-requests.txt and
 * pending-deletes.txt in $SystemRoot (else $TMPDIR, else /tmp). */
#define _GNU_SOURCE
#include <ctype.h>
#include <dirent.h>
#include <errno.h>
#include <fcntl.h>
#include <ftw.h>
#include <pthread.h>
#include <pwd.h>
#include <stddef.h>
#include <sched.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <sys/utsname.h>
#include <time.h>
#include <unistd.h>

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_ACCESS_DENIED 5
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_ALREADY_EXISTS 183
#define ERROR_BADDB 1009
#define ERROR_NO_SUCH_PRIVILEGE 1313
#define HANDLE_BASE 0x100
#define MAX_KEYS 4096
#define HIVE_MAGIC "W32SHIM-HIVE 1\n"

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static char *keys[MAX_KEYS];

static char *fmt(const char *f, const char *a, const char *b)
{
    char *s = NULL;
    return asprintf(&s, f, a, b) < 0 ? NULL : s;
}

/* UTF-16 from a CharSet.Unicode import, as UTF-8 */
static char *utf8(const uint16_t *w)
{
    size_t n = 0, i = 0;
    while (w && w[n]) n++;
    char *s = malloc(n * 3 + 1), *p = s;
    for (; i < n; i++)
    {
        uint32_t c = w[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && w[i + 1] >= 0xDC00 && w[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (w[++i] - 0xDC00);
        if (c < 0x80) *p++ = c;
        else if (c < 0x800) { *p++ = 0xC0 | c >> 6; *p++ = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { *p++ = 0xE0 | c >> 12; *p++ = 0x80 | (c >> 6 & 0x3F); *p++ = 0x80 | (c & 0x3F); }
        else { *p++ = 0xF0 | c >> 18; *p++ = 0x80 | (c >> 12 & 0x3F); *p++ = 0x80 | (c >> 6 & 0x3F); *p++ = 0x80 | (c & 0x3F); }
    }
    *p = 0;
    return s;
}

static const char *home(void)
{
    const char *h = getenv("HOME");
    return h && *h ? h : getpwuid(getuid())->pw_dir;
}

static char *root_dir(uint32_t h)
{
    const char *m = getenv("MONO_REGISTRY_PATH");
    if (!m || !*m) m = "/etc/mono/registry";
    switch (h)
    {
        case 0x80000000: return fmt("%s/%s", m, "ClassesRoot");
        case 0x80000001: return fmt("%s/%s", home(), ".mono/registry/CurrentUser");
        case 0x80000002: return fmt("%s/%s", m, "LocalMachine");
        case 0x80000003: return fmt("%s/%s", m, "Users");
    }
    return NULL;
}

/* The folder of a predefined root or of an open handle, or NULL */
static char *key_dir(uint32_t h)
{
    char *d = root_dir(h);
    if (d) return d;
    pthread_mutex_lock(&lock);
    if (h >= HANDLE_BASE && h < HANDLE_BASE + MAX_KEYS && keys[h - HANDLE_BASE])
        d = strdup(keys[h - HANDLE_BASE]);
    pthread_mutex_unlock(&lock);
    return d;
}

/* base/sub with `\` as `/`, empty parts dropped and names lower-cased as Mono stores them */
static char *sub_dir(const char *base, const char *sub)
{
    size_t n = strlen(base);
    char *d = malloc(n + (sub ? strlen(sub) : 0) + 2), *p = d + n;
    memcpy(d, base, n);
    for (; sub && *sub; sub++)
    {
        if (*sub == '\\' || *sub == '/') continue;
        if (p == d + n || sub[-1] == '\\' || sub[-1] == '/') *p++ = '/';
        *p++ = (*sub >= 'A' && *sub <= 'Z') ? *sub + 32 : *sub;
    }
    *p = 0;
    return d;
}

static int mkdirs(const char *dir)
{
    char *d = strdup(dir);
    for (char *p = d + 1; *p; p++)
        if (*p == '/') { *p = 0; mkdir(d, 0777); *p = '/'; }
    int r = mkdir(d, 0777) == 0 || errno == EEXIST ? 0 : -1;
    free(d);
    return r;
}

static int is_dir(const char *d)
{
    struct stat st;
    return stat(d, &st) == 0 && S_ISDIR(st.st_mode);
}

static int rm_entry(const char *p, const struct stat *st, int flag, struct FTW *f)
{
    return remove(p);
}

static int rm_tree(const char *dir)
{
    return nftw(dir, rm_entry, 16, FTW_DEPTH | FTW_PHYS);
}

/* Removes what a folder holds, keeping the folder */
static void clear_dir(const char *dir)
{
    DIR *d = opendir(dir);
    struct dirent *e;
    while (d && (e = readdir(d)))
    {
        if (!strcmp(e->d_name, ".") || !strcmp(e->d_name, "..")) continue;
        char *p = fmt("%s/%s", dir, e->d_name);
        rm_tree(p);
        free(p);
    }
    if (d) closedir(d);
}

/* Opens (or creates) hKey\sub and writes the new handle, pointer-sized like an HKEY, to out */
static int open_key(uint32_t h, const char *sub, int create, uintptr_t *out)
{
    char *base = key_dir(h);
    if (!base) return ERROR_INVALID_HANDLE;
    char *dir = sub_dir(base, sub);
    int root = root_dir(h) && !strcmp(dir, base), r = 0, i;
    free(base);
    if ((create || root) ? mkdirs(dir) != 0 : !is_dir(dir))
    {
        free(dir);
        return create ? ERROR_ACCESS_DENIED : ERROR_FILE_NOT_FOUND;
    }
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_KEYS && keys[i]; i++);
    if (i < MAX_KEYS) { keys[i] = dir; *out = HANDLE_BASE + i; }
    else { free(dir); r = ERROR_ACCESS_DENIED; }
    pthread_mutex_unlock(&lock);
    return r;
}

uint32_t RegOpenKeyEx(uint32_t hKey, const char *subKey, uint32_t options, int sam, uintptr_t *result)
{
    return open_key(hKey, subKey, 0, result);
}

int RegOpenKey(uint32_t hKey, const char *subKey, uintptr_t *result)
{
    return open_key(hKey, subKey, 0, result);
}

int RegCreateKey(uint32_t hKey, const uint16_t *subKey, uintptr_t *result)
{
    char *s = utf8(subKey);
    int r = open_key(hKey, s, 1, result);
    free(s);
    return r;
}

int RegCloseKey(uint32_t hKey)
{
    int r = ERROR_INVALID_HANDLE;
    char *root = root_dir(hKey);
    if (root) { free(root); return 0; }
    pthread_mutex_lock(&lock);
    if (hKey >= HANDLE_BASE && hKey < HANDLE_BASE + MAX_KEYS && keys[hKey - HANDLE_BASE])
    {
        free(keys[hKey - HANDLE_BASE]);
        keys[hKey - HANDLE_BASE] = NULL;
        r = 0;
    }
    pthread_mutex_unlock(&lock);
    return r;
}

/* Every change is written through at once, so a valid handle has nothing left to flush */
int RegFlushKey(uint32_t hKey)
{
    char *d = key_dir(hKey);
    free(d);
    return d ? 0 : ERROR_INVALID_HANDLE;
}

static char *read_file(const char *path, size_t *len)
{
    FILE *f = fopen(path, "rb");
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    char *b = malloc(n + 1);
    fseek(f, 0, SEEK_SET);
    *len = fread(b, 1, n, f);
    b[*len] = 0;
    fclose(f);
    return b;
}

static void escape(FILE *o, const char *s)
{
    for (; *s; s++)
    {
        switch (*s)
        {
            case '<': fputs("&lt;", o); break;
            case '>': fputs("&gt;", o); break;
            case '&': fputs("&amp;", o); break;
            case '"': fputs("&quot;", o); break;
            case '\'': fputs("&apos;", o); break;
            default: fputc(*s, o);
        }
    }
}

/* Compares an escaped attribute text of length n with a plain name, ignoring ASCII case */
static int same_name(const char *a, size_t n, const char *name)
{
    static const char *ent[] = { "&lt;", "<", "&gt;", ">", "&amp;", "&", "&quot;", "\"", "&apos;", "'" };
    const char *end = a + n;
    while (a < end)
    {
        char c = *a++;
        for (int i = 0; c == '&' && i < 10; i += 2)
            if (!strncmp(a - 1, ent[i], strlen(ent[i]))) { c = ent[i + 1][0]; a += strlen(ent[i]) - 1; break; }
        if (!*name || tolower((unsigned char)c) != tolower((unsigned char)*name++)) return 0;
    }
    return !*name;
}

/* Rewrites the key's values.xml in Mono's format, keeping every other value as it was: sets name
 * to text of the given type, or removes it when type is NULL */
static int write_value(uint32_t h, const char *name, const char *type, const char *text)
{
    char *dir = key_dir(h);
    if (!dir) return ERROR_INVALID_HANDLE;
    char *path = fmt("%s/%s", dir, "values.xml"), *tmp = fmt("%s/%s", dir, ".values.xml.new");
    size_t len = 0;
    char *old = read_file(path, &len), *p = old;
    FILE *o = fopen(tmp, "w");
    int found = 0, r = 0;
    if (!o) { r = ERROR_ACCESS_DENIED; goto done; }
    fputs("<values>\n", o);
    while (p && (p = strstr(p, "<value")))
    {
        if (p[6] != ' ' && p[6] != '\n' && p[6] != '\t' && p[6] != '\r') { p += 6; continue; }
        char *gt = strchr(p, '>'), *end, *nm;
        if (!gt) break;
        end = gt[-1] == '/' ? gt + 1 : strstr(gt, "</value>");
        if (!end) break;
        if (gt[-1] != '/') end += 8;
        nm = strstr(p, "name=\"");
        if (nm && nm < gt && same_name(nm + 6, strcspn(nm + 6, "\""), name)) found = 1;
        else { fwrite(p, 1, end - p, o); fputc('\n', o); }
        p = end;
    }
    if (type)
    {
        fputs("<value name=\"", o);
        escape(o, name);
        fprintf(o, "\"\ntype=\"%s\"", type);
        if (*text) { fputc('>', o); escape(o, text); fputs("</value>\n", o); }
        else fputs("/>\n", o);
    }
    fputs("</values>\n", o);
    if (fclose(o) != 0 || (!type && !found)) { remove(tmp); r = type ? ERROR_ACCESS_DENIED : ERROR_FILE_NOT_FOUND; }
    else if (rename(tmp, path) != 0) r = ERROR_ACCESS_DENIED;
done:
    free(old); free(path); free(tmp); free(dir);
    return r;
}

int RegDeleteValue(uint32_t hKey, const uint16_t *valueName)
{
    char *n = utf8(valueName);
    int r = write_value(hKey, n, NULL, NULL);
    free(n);
    return r;
}

/* REG_SZ/REG_EXPAND_SZ data is read to its terminator: the code counts its length with
 * Marshal.SystemDefaultCharSize, which is 1 under Mono */
int RegSetValueEx(uint32_t hKey, const uint16_t *valueName, void *reserved, uint32_t type, const void *data, int cbData)
{
    char *n = utf8(valueName), *t = NULL, num[16];
    int r;
    if ((type == 1 || type == 2) && data) t = utf8(data);
    else if (type == 4 && data && cbData >= 4) snprintf(num, sizeof num, "%d", *(const int32_t *)data);
    else { free(n); return ERROR_INVALID_PARAMETER; }
    r = write_value(hKey, n, type == 4 ? "int" : type == 2 ? "expand" : "string", t ? t : num);
    free(n); free(t);
    return r;
}

/* shlwapi SHDeleteKey: removes hKey\subKey (the opened key itself for "") with all under it */
int SHDeleteKeyA(uint32_t hKey, const uint16_t *subKey)
{
    char *base = key_dir(hKey), *s = utf8(subKey), *dir;
    if (!base) { free(s); return ERROR_INVALID_HANDLE; }
    dir = sub_dir(base, s);
    int r = root_dir(hKey) && !strcmp(dir, base) ? ERROR_ACCESS_DENIED
        : !is_dir(dir) ? ERROR_FILE_NOT_FOUND : rm_tree(dir) ? ERROR_ACCESS_DENIED : 0;
    free(base); free(s); free(dir);
    return r;
}

/* Archive of a key folder: HIVE_MAGIC, then "D rel\n" for a subkey folder and
 * "F rel size\n" plus the bytes for a values.xml, rel relative to the key */
static void save_tree(FILE *o, const char *dir, const char *rel)
{
    DIR *d = opendir(dir);
    struct dirent *e;
    while (d && (e = readdir(d)))
    {
        if (!strcmp(e->d_name, ".") || !strcmp(e->d_name, "..") || !strcmp(e->d_name, ".values.xml.new")) continue;
        char *p = fmt("%s/%s", dir, e->d_name), *r = *rel ? fmt("%s/%s", rel, e->d_name) : strdup(e->d_name);
        size_t n;
        char *b;
        if (is_dir(p)) { fprintf(o, "D %s\n", r); save_tree(o, p, r); }
        else if ((b = read_file(p, &n))) { fprintf(o, "F %s %zu\n", r, n); fwrite(b, 1, n, o); free(b); }
        free(p); free(r);
    }
    if (d) closedir(d);
}

static int save_key(const char *dir, const char *file)
{
    int fd = open(file, O_WRONLY | O_CREAT | O_EXCL, 0666);
    if (fd < 0) return errno == EEXIST ? ERROR_ALREADY_EXISTS : ERROR_ACCESS_DENIED;
    FILE *o = fdopen(fd, "wb");
    fputs(HIVE_MAGIC, o);
    save_tree(o, dir, "");
    return fclose(o) == 0 ? 0 : ERROR_ACCESS_DENIED;
}

/* Walks an archive; with apply set, writes its entries under dir. Returns 0 if it is well formed */
static int walk_archive(const char *dir, const char *b, size_t len, int apply)
{
    const char *p = b + strlen(HIVE_MAGIC), *end = b + len;
    if (len < strlen(HIVE_MAGIC) || memcmp(b, HIVE_MAGIC, strlen(HIVE_MAGIC))) return ERROR_BADDB;
    while (p < end)
    {
        const char *nl = memchr(p, '\n', end - p);
        if (!nl || nl - p < 3 || (*p != 'D' && *p != 'F') || p[1] != ' ') return ERROR_BADDB;
        char *line = strndup(p + 2, nl - p - 2), *sp = *p == 'F' ? strrchr(line, ' ') : NULL;
        size_t n = 0;
        if (sp) { *sp = 0; n = strtoull(sp + 1, NULL, 10); }
        char *parts = fmt("/%s/%s", line, "");
        int bad = (*p == 'F' && (!sp || n > (size_t)(end - nl - 1))) || line[0] == '/' || strstr(parts, "/../");
        free(parts);
        if (!bad && apply)
        {
            char *path = fmt("%s/%s", dir, line);
            if (*p == 'D') mkdirs(path);
            else
            {
                FILE *o = fopen(path, "wb");
                if (o) { fwrite(nl + 1, 1, n, o); fclose(o); }
            }
            free(path);
        }
        free(line);
        if (bad) return ERROR_BADDB;
        p = nl + 1 + n;
    }
    return 0;
}

/* Replaces the content of the key folder with the archive's */
static int load_key(const char *dir, const char *file)
{
    size_t len;
    char *b = read_file(file, &len);
    if (!b) return ERROR_FILE_NOT_FOUND;
    int r = walk_archive(dir, b, len, 0);
    if (!r) { clear_dir(dir); r = walk_archive(dir, b, len, 1); }
    free(b);
    return r;
}

int RegSaveKey(uint32_t hKey, const char *file, void *security)
{
    char *d = key_dir(hKey);
    int r = d ? save_key(d, file) : ERROR_INVALID_HANDLE;
    free(d);
    return r;
}

int RegRestoreKey(uint32_t hKey, const char *file, int flags)
{
    char *d = key_dir(hKey);
    int r = d ? load_key(d, file) : ERROR_INVALID_HANDLE;
    free(d);
    return r;
}

/* Saves hKey\subKey to oldFile, then loads newFile into it (Windows does so at the next restart) */
int RegReplaceKey(uint32_t hKey, const char *subKey, const char *newFile, const char *oldFile)
{
    char *base = key_dir(hKey);
    if (!base) return ERROR_INVALID_HANDLE;
    char *dir = sub_dir(base, subKey);
    int r = !is_dir(dir) || access(newFile, R_OK) ? ERROR_FILE_NOT_FOUND : save_key(dir, oldFile);
    if (!r) r = load_key(dir, newFile);
    free(base); free(dir);
    return r;
}

/* Appends a line to a record file of the shim in $SystemRoot (else $TMPDIR, else /tmp) */
static int record(const char *name, const char *line)
{
    const char *d = getenv("SystemRoot");
    if (!d || !*d) d = getenv("TMPDIR");
    if (!d || !*d) d = "/tmp";
    char *path = fmt("%s/%s", d, name);
    FILE *o = fopen(path, "a");
    free(path);
    if (!o) { errno = ERROR_ACCESS_DENIED; return 0; }
    fprintf(o, "%s\n", line);
    return fclose(o) == 0;
}

int MoveFileEx(const char *existing, const char *newName, int flags)
{
    if (!existing) return 0;
    if (flags & 0x4)
    {
        char *line = newName ? fmt("%s\t%s", existing, newName) : strdup(existing);
        int r = record("pending-deletes.txt", line);
        free(line);
        return r;
    }
    if (!newName) return 0;
    if (!(flags & 0x1) && access(newName, F_OK) == 0) { errno = ERROR_ALREADY_EXISTS; return 0; }
    return rename(existing, newName) == 0;
}

/* Linux has no 8.3 names: the path as it is, its length in UTF-16 units as the caller reads it */
int GetShortPathNameA(const char *longPath, char *shortPath, int cchBuffer)
{
    int units = 0, n = strlen(longPath);
    if (access(longPath, F_OK) != 0) { errno = ERROR_FILE_NOT_FOUND; return 0; }
    if (n + 1 > cchBuffer) return n + 1;
    memcpy(shortPath, longPath, n + 1);
    for (const unsigned char *p = (const unsigned char *)longPath; *p; p++)
        units += (*p & 0xC0) != 0x80 ? ((*p >= 0xF0) ? 2 : 1) : 0;
    return units;
}

typedef struct
{
    int32_t dwOSVersionInfoSize, dwMajorVersion, dwMinorVersion, dwBuildNumber, dwPlatformId;
    char szCSDVersion[128];
    int16_t wServicePackMajor, wServicePackMinor, wSuiteMask;
    uint8_t wProductType, wReserved;
} OSVERSIONINFOEX;

/* Version numbers from the kernel release, e.g. 6.1.44 from "6.1.44-amd64" */
int GetVersionEx(OSVERSIONINFOEX *v)
{
    struct utsname u;
    if (v->dwOSVersionInfoSize < (int32_t)offsetof(OSVERSIONINFOEX, wServicePackMajor) || uname(&u) != 0)
    {
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    v->dwMajorVersion = v->dwMinorVersion = v->dwBuildNumber = 0;
    sscanf(u.release, "%d.%d.%d", &v->dwMajorVersion, &v->dwMinorVersion, &v->dwBuildNumber);
    v->dwPlatformId = 2;
    v->szCSDVersion[0] = 0;
    if (v->dwOSVersionInfoSize >= (int32_t)sizeof(OSVERSIONINFOEX))
    {
        v->wServicePackMajor = v->wServicePackMinor = v->wSuiteMask = v->wReserved = 0;
        v->wProductType = 1;
    }
    return 1;
}

typedef struct
{
    uint16_t wProcessorArchitecture, wReserved;
    uint32_t dwPageSize;
    void *lpMinimumApplicationAddress, *lpMaximumApplicationAddress;
    uintptr_t dwActiveProcessorMask;
    uint32_t dwNumberOfProcessors, dwProcessorType, dwAllocationGranularity;
    uint16_t wProcessorLevel, wProcessorRevision;
} SYSTEM_INFO;

/* Architecture from uname, counts and page size from sysconf, the address range from /proc */
void GetNativeSystemInfo(SYSTEM_INFO *s)
{
    struct utsname u;
    cpu_set_t cpus;
    char line[512];
    unsigned long lo, hi, min = 0, max = 0, family = 0, model = 0, stepping = 0;
    FILE *f;
    memset(s, 0, sizeof *s);
    uname(&u);
    if (!strcmp(u.machine, "x86_64")) { s->wProcessorArchitecture = 9; s->dwProcessorType = 8664; }
    else if (!strcmp(u.machine, "aarch64")) s->wProcessorArchitecture = 12;
    else if (!strncmp(u.machine, "arm", 3)) s->wProcessorArchitecture = 5;
    else if (u.machine[0] == 'i' && !strcmp(u.machine + 2, "86")) { s->wProcessorArchitecture = 0; s->dwProcessorType = 586; }
    else s->wProcessorArchitecture = 0xFFFF;
    s->dwPageSize = s->dwAllocationGranularity = sysconf(_SC_PAGESIZE);
    s->dwNumberOfProcessors = sysconf(_SC_NPROCESSORS_ONLN);
    if (sched_getaffinity(0, sizeof cpus, &cpus) == 0)
        for (int i = 0; i < (int)(8 * sizeof(uintptr_t)); i++)
            if (CPU_ISSET(i, &cpus)) s->dwActiveProcessorMask |= (uintptr_t)1 << i;
    if ((f = fopen("/proc/sys/vm/mmap_min_addr", "r"))) { if (fscanf(f, "%lu", &min) != 1) min = 0; fclose(f); }
    if ((f = fopen("/proc/self/maps", "r")))
    {
        while (fgets(line, sizeof line, f))
            if (sscanf(line, "%lx-%lx", &lo, &hi) == 2 && !strstr(line, "[vsyscall]") && hi > max) max = hi;
        fclose(f);
    }
    s->lpMinimumApplicationAddress = (void *)(min ? min : s->dwPageSize);
    s->lpMaximumApplicationAddress = (void *)(max - 1);
    if ((f = fopen("/proc/cpuinfo", "r")))
    {
        while (fgets(line, sizeof line, f) && line[0] != '\n')
        {
            sscanf(line, "cpu family : %lu", &family);
            sscanf(line, "model : %lu", &model);
            sscanf(line, "stepping : %lu", &stepping);
        }
        fclose(f);
    }
    s->wProcessorLevel = family;
    s->wProcessorRevision = model << 8 | stepping;
}

/* GetCurrentProcess's pseudo-handle, as Windows defines it */
intptr_t GetCurrentProcess(void)
{
    return -1;
}

/* This process is its own token; no privilege is needed here, so adjusting succeeds */
int OpenProcessToken(intptr_t process, int access, intptr_t *token)
{
    *token = getpid();
    return 1;
}

int LookupPrivilegeValue(const char *host, const char *name, int64_t *luid)
{
    static const char *names[] = { "SeTakeOwnershipPrivilege", "SeBackupPrivilege", "SeRestorePrivilege",
        "SeShutdownPrivilege", "SeDebugPrivilege" };
    static const int64_t ids[] = { 9, 17, 18, 19, 20 };
    for (int i = 0; name && i < 5; i++)
        if (!strcasecmp(name, names[i])) { *luid = ids[i]; return 1; }
    errno = ERROR_NO_SUCH_PRIVILEGE;
    return 0;
}

int AdjustTokenPrivileges(intptr_t token, int disableAll, void *newState, int len, void *prev, void *retLen)
{
    return 1;
}

int CloseHandle(intptr_t handle)
{
    return 1;
}

/* A process handle is its pid; 0 when /proc has no such process */
intptr_t OpenProcess(uint32_t access, int32_t inherit, uint32_t pid)
{
    char path[32];
    snprintf(path, sizeof path, "/proc/%u", pid);
    return pid && is_dir(path) ? pid : 0;
}

typedef struct { uint32_t cb, PageFaultCount; size_t sizes[8]; } PROCESS_MEMORY_COUNTERS;

/* PageFaultCount is minflt + majflt of /proc/<pid>/stat; the sizes come from statm */
int K32GetProcessMemoryInfo(intptr_t process, PROCESS_MEMORY_COUNTERS *c, uint32_t cb)
{
    char path[48], buf[1024];
    unsigned long minflt = 0, majflt = 0, size = 0, resident = 0;
    snprintf(path, sizeof path, "/proc/%ld/stat", (long)process);
    FILE *f = fopen(path, "r");
    if (!f) return 0;
    size_t n = fread(buf, 1, sizeof buf - 1, f);
    fclose(f);
    buf[n] = 0;
    char *p = strrchr(buf, ')');
    if (!p || sscanf(p + 2, "%*c %*d %*d %*d %*d %*d %*u %lu %*u %lu", &minflt, &majflt) != 2) return 0;
    snprintf(path, sizeof path, "/proc/%ld/statm", (long)process);
    if ((f = fopen(path, "r"))) { if (fscanf(f, "%lu %lu", &size, &resident) != 2) size = resident = 0; fclose(f); }
    memset(c, 0, sizeof *c);
    c->cb = sizeof *c;
    c->PageFaultCount = (uint32_t)(minflt + majflt);
    c->sizes[0] = c->sizes[1] = resident * sysconf(_SC_PAGESIZE);
    c->sizes[6] = c->sizes[7] = size * sysconf(_SC_PAGESIZE);
    return 1;
}

typedef struct { uint32_t dwLength, dwMemoryLoad; uint64_t totalPhys, availPhys, totalPageFile, availPageFile,
    totalVirtual, availVirtual, availExtendedVirtual; } MEMORYSTATUSEX;

static uint64_t meminfo(const char *file, const char *field)
{
    char line[256];
    unsigned long long kb = 0;
    size_t n = strlen(field);
    FILE *f = fopen(file, "r");
    if (!f) return 0;
    while (fgets(line, sizeof line, f))
        if (!strncmp(line, field, n) && line[n] == ':') { sscanf(line + n + 1, "%llu", &kb); break; }
    fclose(f);
    return kb * 1024;
}

/* Physical memory from /proc/meminfo; the page file is memory plus swap (Windows' commit limit);
 * the virtual figures are this process's user address space and what of it is not yet mapped */
int GlobalMemoryStatusEx(MEMORYSTATUSEX *m)
{
    m->totalPhys = meminfo("/proc/meminfo", "MemTotal");
    if (!m->totalPhys) return 0;
    m->availPhys = meminfo("/proc/meminfo", "MemAvailable");
    m->dwMemoryLoad = (uint32_t)((m->totalPhys - m->availPhys) * 100 / m->totalPhys);
    m->totalPageFile = m->totalPhys + meminfo("/proc/meminfo", "SwapTotal");
    m->availPageFile = m->availPhys + meminfo("/proc/meminfo", "SwapFree");
    m->totalVirtual = sizeof(void *) == 8 ? 1ULL << 47 : 1ULL << 31;
    m->availVirtual = m->totalVirtual - meminfo("/proc/self/status", "VmSize");
    m->availExtendedVirtual = 0;
    return 1;
}

/* Records the request with its kind and time; never stops the machine */
int ExitWindowsEx(int flags, int reason)
{
    static const char *kinds[] = { "logoff", "shutdown", "restart", "restart" };
    char line[128];
    time_t t = time(NULL);
    strftime(line, 64, "%Y-%m-%d %H:%M:%S", localtime(&t));
    snprintf(line + strlen(line), 64, " %s flags=0x%x reason=0x%x", flags & 8 ? "poweroff" : kinds[flags & 3], flags, reason);
    return record("restart-requests.txt", line);
}

/* Empties the freedesktop trash, $XDG_DATA_HOME/Trash (default ~/.local/share/Trash) */
int SHEmptyRecycleBin(intptr_t hwnd, const char *rootPath, int flags)
{
    const char *x = getenv("XDG_DATA_HOME");
    char *base = x && *x ? fmt("%s/%s", x, "Trash") : fmt("%s/%s", home(), ".local/share/Trash");
    char *files = fmt("%s/%s", base, "files"), *info = fmt("%s/%s", base, "info");
    clear_dir(files);
    clear_dir(info);
    free(base); free(files); free(info);
    return 0;
}
