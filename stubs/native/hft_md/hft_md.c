/* Stand-in of hft_md.dll (history ticks and K-lines; MdApi loads it with libkdc.dll and sipui2.dll).
   his_connect opens the data folder named by the setting HFT_MD_DATA; the functions answer from
   ticks.csv (one day: MARKET.CODE,HHMMSS,preclose,open,high,low,last,close,presettle,settle,highlimit,lowlimit,
   volume,turnover,phase[,bid,bidvol,ask,askvol]... by level) and kline.csv/qx.csv (see kline.h).
   Prices are returned scaled by 10000; a returned array is valid until the next call. */
#include "kline.h"

#pragma pack(push, 1)
typedef struct { char sym[12]; int time, status; unsigned preclose, open, high, low, match, ask[10], askv[10], bid[10], bidv[10], trades;
    long long vol, turnover, tbid, task; unsigned wbid, wask; int iopv, ytm; unsigned hilim, lolim; char prefix[4]; int syl1, syl2, sd2; char phase[8]; int preiopv; } SecTick;
typedef struct { char sym[12]; int time, open, high, low, last; long long vol, turnover; int preclose; } IdxTick;
typedef struct { char sym[24]; int time, status; long long preoi; unsigned preclose, presettle, open, high, low, match; long long vol, turnover, oi;
    unsigned close, settle, hilim, lolim; int predelta, curdelta; unsigned ask[5], askv[5], bid[5], bidv[5]; } FutTick;
typedef struct { char sym[24]; int time; long long presettle, settle, open, high, low, last, aucp, aucq, tlp, bidv[5], bid[5], askv[5], ask[5], vol, val;
    char phase[8], tto[12]; } OptTick;
typedef struct { char sym[12]; int day, time, open, high, low, close; long long vol, amt; } Kdata;
#pragma pack(pop)

static char dir[512];
static int connected, session;
static void *out;

int his_connect(const char *ip, int port, const char *user, const char *pass)
{
    if (data_dir("HFT_MD_DATA", dir, sizeof dir)) return -1;
    connected = 1;
    return ++session;
}

void his_close(void) { connected = 0; }

/* index of S among the comma-separated items of LIST, or -1 */
static int in_list(const char *list, const char *s)
{
    size_t k = strlen(s);
    for (int i = 0;; i++) {
        if (!strncmp(list, s, k) && (list[k] == ',' || !list[k])) return i;
        if (!(list = strchr(list, ','))) return -1;
        list++;
    }
}

static int hms(const char *s)
{
    int h = 0, m = 0, x = 0;
    sscanf(s, "%d:%d:%d", &h, &m, &x);
    return h * 10000 + m * 100 + x;
}

#define PX(i) llround(atof(c[i]) * 10000)
#define LOTS(i) atoll(c[i])

/* fills a tick of TYPE (0 security, 1 index, 2 futures, 3 options) from a ticks.csv line */
static void fill(int type, void *o, char *line)
{
    char *c[55];
    int lv = (csv_split(line, c, 55) - 15) / 4;
    const char *code = strchr(c[0], '.') ? strchr(c[0], '.') + 1 : c[0];
    if (type == 0) {
        SecTick *t = o;
        strncpy(t->sym, code, 11); t->time = atoi(c[1]);
        t->preclose = PX(2); t->open = PX(3); t->high = PX(4); t->low = PX(5); t->match = PX(6);
        t->hilim = PX(10); t->lolim = PX(11); t->vol = LOTS(12); t->turnover = LOTS(13); strncpy(t->phase, c[14], 7);
        for (int i = 0; i < lv && i < 10; i++) { t->bid[i] = PX(15 + 4 * i); t->bidv[i] = LOTS(16 + 4 * i); t->ask[i] = PX(17 + 4 * i); t->askv[i] = LOTS(18 + 4 * i); }
    } else if (type == 1) {
        IdxTick *t = o;
        strncpy(t->sym, code, 11); t->time = atoi(c[1]);
        t->preclose = PX(2); t->open = PX(3); t->high = PX(4); t->low = PX(5); t->last = PX(6); t->vol = LOTS(12); t->turnover = LOTS(13);
    } else if (type == 2) {
        FutTick *t = o;
        strncpy(t->sym, code, 23); t->time = atoi(c[1]);
        t->preclose = PX(2); t->open = PX(3); t->high = PX(4); t->low = PX(5); t->match = PX(6); t->close = PX(7);
        t->presettle = PX(8); t->settle = PX(9); t->hilim = PX(10); t->lolim = PX(11); t->vol = LOTS(12); t->turnover = LOTS(13);
        for (int i = 0; i < lv && i < 5; i++) { t->bid[i] = PX(15 + 4 * i); t->bidv[i] = LOTS(16 + 4 * i); t->ask[i] = PX(17 + 4 * i); t->askv[i] = LOTS(18 + 4 * i); }
    } else {
        OptTick *t = o;
        strncpy(t->sym, code, 23); t->time = atoi(c[1]);
        t->open = PX(3); t->high = PX(4); t->low = PX(5); t->last = PX(6);
        t->presettle = PX(8); t->settle = PX(9); t->vol = LOTS(12); t->val = LOTS(13); strncpy(t->phase, c[14], 7);
        for (int i = 0; i < lv && i < 5; i++) { t->bid[i] = PX(15 + 4 * i); t->bidv[i] = LOTS(16 + 4 * i); t->ask[i] = PX(17 + 4 * i); t->askv[i] = LOTS(18 + 4 * i); }
    }
}

/* ticks of the listed codes within [t0, t1] (n < 0), or the last n of each code */
static int ticks(int type, const char *list, int t0, int t1, int n, void **pp, int *count)
{
    static const int size[] = { sizeof(SecTick), sizeof(IdxTick), sizeof(FutTick), sizeof(OptTick) };
    char line[1024], *keep[4096];
    int code[4096], k = 0, m = 0;
    FILE *fp;
    *pp = NULL;
    *count = 0;
    if (!connected) return -1;
    if (!(fp = data_open(dir, "ticks.csv"))) return -3;
    while (k < 4096 && fgets(line, sizeof line, fp)) {
        char *e = strchr(line, ',');
        if (!e) continue;
        *e = 0;
        int i = in_list(list, line), t = atoi(e + 1);
        *e = ',';
        if (i >= 0 && (n >= 0 || (t >= t0 && t <= t1))) { code[k] = i; keep[k++] = strdup(line); }
    }
    fclose(fp);
    free(out);
    out = calloc(k + 1, size[type]);
    for (int j = 0; j < k; j++) {
        int later = 0;
        for (int x = j + 1; x < k; x++) later += code[x] == code[j];
        if (n < 0 || later < n) fill(type, (char *)out + m++ * size[type], keep[j]);
        free(keep[j]);
    }
    *pp = out;
    *count = m;
    return 0;
}

int get_security_ticks(const char *l, const char *b, const char *e, void **p, int *n) { return ticks(0, l, hms(b), hms(e), -1, p, n); }
int get_index_ticks(const char *l, const char *b, const char *e, void **p, int *n) { return ticks(1, l, hms(b), hms(e), -1, p, n); }
int get_futures_ticks(const char *l, const char *b, const char *e, void **p, int *n) { return ticks(2, l, hms(b), hms(e), -1, p, n); }
int get_options_ticks(const char *l, const char *b, const char *e, void **p, int *n) { return ticks(3, l, hms(b), hms(e), -1, p, n); }
int get_last_security_nticks(const char *l, int k, void **p, int *n) { return ticks(0, l, 0, 0, k, p, n); }
int get_last_index_nticks(const char *l, int k, void **p, int *n) { return ticks(1, l, 0, 0, k, p, n); }
int get_last_futures_nticks(const char *l, int k, void **p, int *n) { return ticks(2, l, 0, 0, k, p, n); }
int get_last_options_nticks(const char *l, int k, void **p, int *n) { return ticks(3, l, 0, 0, k, p, n); }

/* "YYYY-MM-DD[ HH:mm:ss]" as yyyymmddHHMMSS */
static long long stamp(const char *s)
{
    int y = 0, mo = 0, d = 0, h = 0, mi = 0, x = 0;
    sscanf(s, "%d-%d-%d %d:%d:%d", &y, &mo, &d, &h, &mi, &x);
    return (y * 10000LL + mo * 100 + d) * 1000000 + h * 10000 + mi * 100 + x;
}

/* K-lines of the listed codes; mode 0: within [a, b], 1: the last n, 2: n before a and n from a on */
static int kdata(const char *list, int mode, long long a, long long b, int n, const char *freq, const char *fq, void **pp, int *count)
{
    int cyc = -1, f = !strcmp(fq, "NR") ? 0 : !strcmp(fq, "FR") ? 1 : !strcmp(fq, "BF") ? 2 : -1, m = 0;
    char u = 0, *copy, *save, *s;
    *pp = NULL;
    *count = 0;
    if (!connected) return -1;
    if (!strcmp(freq, "day")) cyc = 0;
    else if (sscanf(freq, "%d%c", &cyc, &u) != 2 || u != 'm' || cyc < 1) cyc = -1;
    if (cyc < 0 || f < 0) return -2;
    if (!cyc) { a -= a % 1000000; b -= b % 1000000; }
    free(out);
    out = NULL;
    copy = strdup(list);
    for (s = strtok_r(copy, ",", &save); s; s = strtok_r(NULL, ",", &save)) {
        Bar *x;
        int k = load_bars(dir, s, cyc, f, &x), lo = 0, hi = k;
        if (mode == 1 && k > n) lo = k - n;
        if (mode != 1) {
            while (lo < k && x[lo].day * 1000000LL + x[lo].time < a) lo++;
            if (mode == 2) { hi = lo + n < k ? lo + n : k; lo = lo > n ? lo - n : 0; }
            else while (hi > lo && x[hi - 1].day * 1000000LL + x[hi - 1].time > b) hi--;
        }
        out = realloc(out, (m + hi - lo + 1) * sizeof(Kdata));
        for (int i = lo; i < hi; i++) {
            Kdata *o = (Kdata *)out + m++;
            memset(o, 0, sizeof *o);
            strncpy(o->sym, strchr(s, '.') ? strchr(s, '.') + 1 : s, 11);
            o->day = x[i].day; o->time = x[i].time;
            o->open = llround(x[i].o * 10000); o->high = llround(x[i].h * 10000); o->low = llround(x[i].l * 10000); o->close = llround(x[i].c * 10000);
            o->vol = x[i].vol; o->amt = x[i].amt;
        }
        free(x);
    }
    free(copy);
    *pp = out;
    *count = m;
    return 0;
}

int get_security_kdata(const char *l, const char *b, const char *e, const char *freq, const char *fq, void **p, int *n)
{
    return kdata(l, 0, stamp(b), stamp(e), 0, freq, fq, p, n);
}

int get_last_security_nkdata(const char *l, int k, void **p, int *n, const char *freq, const char *fq)
{
    return kdata(l, 1, 0, 0, k, freq, fq, p, n);
}

int get_security_nkdata_bytime(const char *l, const char *nums, const char *t, const char *freq, const char *fq, void **p, int *n)
{
    return kdata(l, 2, stamp(t), 0, atoi(nums), freq, fq, p, n);
}
