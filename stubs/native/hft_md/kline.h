/* Shared by the stand-ins of hft_md.dll and hqdapid.dll: reads the CSV files of the data folder and
   makes K-lines from the 1-minute bars of kline.csv (MARKET.CODE,yyyymmdd,HHMMSS,open,high,low,close,volume,amount),
   restored with the ex-rights factors of qx.csv (MARKET.CODE,yyyymmdd,factor: price ratio at that ex-date). */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <math.h>
#include <time.h>
#include <errno.h>
#include <sys/stat.h>

typedef struct { int day, time; double o, h, l, c; long long vol, amt; } Bar;

static FILE *data_open(const char *dir, const char *name)
{
    char p[1024];
    snprintf(p, sizeof p, "%s/%s", dir, name);
    return fopen(p, "r");
}

/* the folder named by the setting ENV, copied to DIR; 0 or errno */
static int data_dir(const char *env, char *dir, size_t n)
{
    const char *d = getenv(env);
    struct stat st;
    if (!d || stat(d, &st)) return d ? errno : ENOENT;
    if (!S_ISDIR(st.st_mode)) return ENOTDIR;
    snprintf(dir, n, "%s", d);
    return 0;
}

/* splits a CSV line in place, missing fields up to MAX read as "" */
static int csv_split(char *line, char **f, int max)
{
    int n = 0;
    line[strcspn(line, "\r\n")] = 0;
    while (n < max) {
        f[n++] = line;
        if (!(line = strchr(line, ','))) break;
        *line++ = 0;
    }
    for (int i = n; i < max; i++) f[i] = "";
    return n;
}

static long day_num(int d)
{
    struct tm t = { .tm_year = d / 10000 - 1900, .tm_mon = d / 100 % 100 - 1, .tm_mday = d % 100 };
    return (long)(timegm(&t) / 86400);
}

/* cycle: N > 0 minutes, 0 day, -1 week, -2 month, -3 quarter, -4 year */
static long long bar_key(int cyc, int day, int time)
{
    if (cyc > 0) return day * 10000LL + (time / 10000 * 60 + time / 100 % 100 + cyc - 1) / cyc;
    switch (cyc) {
    case 0: return day;
    case -1: return (day_num(day) + 3) / 7;
    case -2: return day / 100;
    case -3: return day / 10000 * 10 + (day / 100 % 100 - 1) / 3;
    default: return day / 10000;
    }
}

/* the bars of SYM in cycle CYC, restored by FQ (0 none, 1 forward 前复权, 2 backward 后复权); labelled with
   the end of their minute span, or their last day (time 0); returns the count, the bars in *out (free them) */
static int load_bars(const char *dir, const char *sym, int cyc, int fq, Bar **out)
{
    char line[256], *c[9];
    int qd[64], nq = 0, n = 0, cap = 0;
    double qf[64];
    long long last = -1;
    Bar *b = NULL;
    FILE *fp = data_open(dir, "qx.csv");
    while (fp && nq < 64 && fgets(line, sizeof line, fp))
        if (csv_split(line, c, 3) == 3 && !strcmp(c[0], sym)) { qd[nq] = atoi(c[1]); qf[nq++] = atof(c[2]); }
    if (fp) fclose(fp);
    *out = NULL;
    if (!(fp = data_open(dir, "kline.csv"))) return 0;
    while (fgets(line, sizeof line, fp)) {
        if (csv_split(line, c, 9) < 9 || strcmp(c[0], sym)) continue;
        int day = atoi(c[1]), t = atoi(c[2]);
        double f = 1;
        for (int i = 0; i < nq; i++) {
            if (fq == 1 && qd[i] > day) f *= qf[i];
            if (fq == 2 && qd[i] <= day) f /= qf[i];
        }
        long long key = bar_key(cyc, day, t);
        int m = cyc > 0 ? (int)(key % 10000) * cyc : 0;
        Bar x = { day, m / 60 * 10000 + m % 60 * 100, atof(c[3]) * f, atof(c[4]) * f, atof(c[5]) * f, atof(c[6]) * f, atoll(c[7]), atoll(c[8]) };
        if (n && key == last) {
            Bar *p = &b[n - 1];
            x.o = p->o;
            if (p->h > x.h) x.h = p->h;
            if (p->l < x.l) x.l = p->l;
            x.vol += p->vol;
            x.amt += p->amt;
            *p = x;
            continue;
        }
        if (n == cap) b = realloc(b, (cap = cap * 2 + 16) * sizeof *b);
        b[n++] = x;
        last = key;
    }
    fclose(fp);
    *out = b;
    return n;
}
