/* Stand-in of hqdapid.dll (offline K-lines, trade dates, ex-rights and market records; declared in HqdApi).
   HQD_Connect opens the data folder named by the setting HQDAPI_DATA; the functions answer from kline.csv
   and qx.csv (see ../hft_md/kline.h), tradedays.csv (MARKET,yyyymmdd: the open days) and mda.csv
   (MARKET.CODE,yyyymmdd,HHMMSS,price,volume: trades). Markets by HqdApi's ids: 1 SSE, 2 SZE, 3 CFFEX,
   4 CZCE, 5 DCE, 6 SHFE. Prices are returned scaled by 1000. Errors go to the error callback too.
   The _CB requests deliver one item per call before they return; their _Stop, called from the callback,
   ends the delivery. Text results (next market record, code table) are lines of the record's fields. */
#include "../hft_md/kline.h"

enum { OK = 0, NETIO = 3, NODATA = 9, NOTCONNECT = 50, ARGS = 51 };
typedef void (*OnError)(int code, int src, void *user);
typedef void (*OnData)(void *data, unsigned size, void *user);

#pragma pack(push, 1)
typedef struct { unsigned char market; char code[31]; } SecId;
typedef struct { unsigned day; int time, open, high, low, close; long long vol, amt; int res1, res2; } KItem;
typedef struct { SecId id; KItem data; } KLine;
typedef struct { SecId id; unsigned char req_type, cycle, oper, ver; int start_day, stop_day, days;
    unsigned char selftype, res; unsigned short self; unsigned char res2[12]; } KReq;
typedef struct { unsigned short flag, size; unsigned char market; char code[31]; unsigned date;
    unsigned char type, res; unsigned short recsize; unsigned crc; } MdaRec;
typedef struct { unsigned date, time, price, volume; } Obotd;
typedef struct { MdaRec h; Obotd d; } Rec;
typedef struct { const char *mask; unsigned sdate, stime, edate, etime; int speed; unsigned s1, s2, s3; } MdaReq;
typedef struct { int market; char code[28]; int date; unsigned char gb[1024]; } Qx;
typedef struct { unsigned char day, mon; unsigned short year; unsigned char market, val, res[2]; } TDay;
#pragma pack(pop)

typedef struct { OnError onerr; void *user; int login, stop, nrec, pos; Rec *recs; char dir[512]; } Hqd;

static const char *mkt[] = { "", "SSE", "SZE", "CFFEX", "CZCE", "DCE", "SHFE" };

static int market_id(const char *name, size_t n)
{
    for (int i = 1; i < 7; i++)
        if (strlen(mkt[i]) == n && !strncmp(name, mkt[i], n)) return i;
    return 0;
}

static int err(Hqd *h, int code, int src)
{
    if (h->onerr) h->onerr(code, src, h->user);
    return code;
}

#define LOGIN if (!h->login) return err(h, NOTCONNECT, 0)

unsigned HQD_ClientVer(void) { return 0x10010000; }

void *HQD_Create(OnError f, void *user)
{
    Hqd *h = calloc(1, sizeof *h);
    h->onerr = f;
    h->user = user;
    return h;
}

int HQD_Destroy(Hqd *h)
{
    free(h->recs);
    free(h);
    return OK;
}

/* no sockets here: only the proxy type is checked */
unsigned char HQD_SetProxyServer(Hqd *h, unsigned short type, const char *ip, unsigned short port, const char *user, const char *pass)
{
    return type <= 2;
}

int HQD_Connect(Hqd *h, const char *ip, unsigned short port, const char *user, const char *pass, int timeout)
{
    int e = data_dir("HQDAPI_DATA", h->dir, sizeof h->dir);
    if (e) return err(h, NETIO, e);
    h->login = 1;
    return OK;
}

int HQD_DisConnect(Hqd *h) { h->login = 0; return OK; }

int HQD_IsLogin(Hqd *h) { return h->login; }

/* open days of MARKET within [start, end] into DAYS; returns their count */
static int open_days(Hqd *h, int market, int start, int end, int *days, int max)
{
    char line[128], *c[2];
    int n = 0;
    FILE *fp = data_open(h->dir, "tradedays.csv");
    while (fp && n < max && fgets(line, sizeof line, fp)) {
        csv_split(line, c, 2);
        int d = atoi(c[1]);
        if (market_id(c[0], strlen(c[0])) == market && d >= start && d <= end) days[n++] = d;
    }
    if (fp) fclose(fp);
    return n;
}

int HQD_CountTradeDays(Hqd *h, int market, int start, int end, unsigned *out)
{
    int days[4096];
    LOGIN;
    *out = open_days(h, market, start, end, days, 4096);
    return OK;
}

int HQD_GetTradeDates(Hqd *h, int market, int start, int end, TDay *out, unsigned *size)
{
    int days[4096], n, k = 0;
    long d0 = day_num(start), d1 = day_num(end);
    LOGIN;
    n = open_days(h, market, start, end, days, 4096);
    if (d1 >= d0 && (d1 - d0 + 1) * sizeof(TDay) > *size) { *size = (d1 - d0 + 1) * sizeof(TDay); return err(h, ARGS, 0); }
    for (long d = d0; d <= d1; d++) {
        time_t t = d * 86400;
        struct tm tm;
        gmtime_r(&t, &tm);
        int ymd = (tm.tm_year + 1900) * 10000 + (tm.tm_mon + 1) * 100 + tm.tm_mday, v = 0;
        for (int i = 0; i < n; i++) v |= days[i] == ymd;
        out[k++] = (TDay){ tm.tm_mday, tm.tm_mon + 1, tm.tm_year + 1900, market, v };
    }
    *size = k * sizeof(TDay);
    return OK;
}

/* K-lines of a request into *out (free it); returns the count, -1 for a bad request */
static int klines(Hqd *h, const KReq *r, KLine **out)
{
    static const int cycles[] = { 1, 60, 0, -1, -2, -3, -4 };
    int cyc = r->cycle < 7 ? cycles[r->cycle] : r->cycle == 255 && r->self && r->selftype < 2 ? r->self * (r->selftype ? 60 : 1) : -9;
    char sym[64];
    Bar *b;
    int n, m = 0;
    if (r->id.market < 1 || r->id.market > 6 || cyc < -4 || r->oper > 2) return -1;
    snprintf(sym, sizeof sym, "%s.%.31s", mkt[r->id.market], r->id.code);
    n = load_bars(h->dir, sym, cyc, r->oper, &b);
    *out = calloc(n + 1, sizeof(KLine));
    for (int i = 0; i < n; i++)
        if (b[i].day >= r->start_day && b[i].day <= r->stop_day)
            (*out)[m++] = (KLine){ r->id, { b[i].day, b[i].time, llround(b[i].o * 1000), llround(b[i].h * 1000),
                llround(b[i].l * 1000), llround(b[i].c * 1000), b[i].vol, b[i].amt } };
    free(b);
    return m;
}

int HQD_ReqKData(Hqd *h, const KReq *r, KLine *buf, unsigned *size)
{
    KLine *k;
    int n;
    LOGIN;
    if ((n = klines(h, r, &k)) < 0) return err(h, ARGS, 0);
    if (n * sizeof *k > *size) { free(k); *size = n * sizeof *k; return err(h, ARGS, 0); }
    memcpy(buf, k, n * sizeof *k);
    free(k);
    *size = n * sizeof *k;
    return n ? OK : err(h, NODATA, 0);
}

int HQD_ReqKData_CB(Hqd *h, const KReq *r, OnData f, void *user)
{
    KLine *k;
    int n;
    LOGIN;
    if ((n = klines(h, r, &k)) < 0) return err(h, ARGS, 0);
    h->stop = 0;
    for (int i = 0; i < n && !h->stop; i++) f(&k[i], sizeof *k, user);
    free(k);
    return n ? OK : err(h, NODATA, 0);
}

int HQD_ReqKData_CB_Stop(Hqd *h) { h->stop = 1; return OK; }

/* the unrestored 1-minute K-lines of a day */
int HQD_GetOrgKLineData(Hqd *h, int market, const char *code, int date, KItem *buf, unsigned *size)
{
    KReq r = { .id.market = market, .start_day = date, .stop_day = date };
    KLine *k;
    int n;
    LOGIN;
    snprintf(r.id.code, sizeof r.id.code, "%s", code);
    if ((n = klines(h, &r, &k)) < 0) return err(h, ARGS, 0);
    if (n * sizeof(KItem) > *size) { free(k); *size = n * sizeof(KItem); return err(h, ARGS, 0); }
    for (int i = 0; i < n; i++) buf[i] = k[i].data;
    free(k);
    *size = n * sizeof(KItem);
    return n ? OK : err(h, NODATA, 0);
}

/* qx.csv records within [start, end], their factors as floats in sgbbq; *pend is 0 when more did not fit */
int HQD_GetQxData(Hqd *h, int market, const char *code, int start, int end, Qx *buf, unsigned *size, int *pend)
{
    char line[256], *c[3], sym[64];
    unsigned n = 0;
    FILE *fp;
    LOGIN;
    if (market < 1 || market > 6) return err(h, ARGS, 0);
    snprintf(sym, sizeof sym, "%s.%s", mkt[market], code);
    *pend = 1;
    if ((fp = data_open(h->dir, "qx.csv")))
        while (fgets(line, sizeof line, fp)) {
            if (csv_split(line, c, 3) < 3 || strcmp(c[0], sym) || atoi(c[1]) < start || atoi(c[1]) > end) continue;
            if ((n + 1) * sizeof(Qx) > *size) { *pend = 0; break; }
            Qx *q = &buf[n++];
            float f = atof(c[2]);
            memset(q, 0, sizeof *q);
            q->market = market;
            snprintf(q->code, sizeof q->code, "%s", code);
            q->date = atoi(c[1]);
            memcpy(q->gb, &f, sizeof f);
        }
    if (fp) fclose(fp);
    *size = n * sizeof(Qx);
    return OK;
}

static unsigned crc32(const void *p, size_t n)
{
    const unsigned char *b = p;
    unsigned c = ~0u;
    while (n--) {
        c ^= *b++;
        for (int k = 0; k < 8; k++) c = c >> 1 ^ (0xEDB88320u & -(c & 1));
    }
    return ~c;
}

/* trades of mda.csv in the request's markets (mask: 1 << (id - 1), as text) from its start to before its end */
static int mda_load(Hqd *h, const MdaReq *r, Rec **out)
{
    char line[256], *c[5];
    unsigned mask = r->mask ? strtoul(r->mask, NULL, 0) : 0;
    unsigned long long a = r->sdate * 1000000ULL + r->stime, b = r->edate * 1000000ULL + r->etime;
    int n = 0;
    FILE *fp = data_open(h->dir, "mda.csv");
    *out = NULL;
    while (fp && fgets(line, sizeof line, fp)) {
        char *dot;
        if (csv_split(line, c, 5) < 5 || !(dot = strchr(c[0], '.'))) continue;
        int id = market_id(c[0], dot - c[0]);
        unsigned long long t = strtoull(c[1], NULL, 10) * 1000000 + atoi(c[2]);
        if (!id || !(mask >> (id - 1) & 1) || t < a || t >= b) continue;
        *out = realloc(*out, (n + 1) * sizeof(Rec));
        Rec *x = &(*out)[n++];
        memset(x, 0, sizeof *x);
        x->d = (Obotd){ atoi(c[1]), atoi(c[2]), llround(atof(c[3]) * 1000), atoi(c[4]) };
        x->h.flag = 56026; x->h.size = sizeof(MdaRec); x->h.market = id; x->h.date = x->d.date;
        snprintf(x->h.code, sizeof x->h.code, "%s", dot + 1);
        x->h.type = 2; x->h.recsize = sizeof(Rec); x->h.crc = crc32(&x->d, sizeof x->d);
    }
    if (fp) fclose(fp);
    return n;
}

int HQD_StartReqMarketData(Hqd *h, const MdaReq *r)
{
    LOGIN;
    free(h->recs);
    h->nrec = mda_load(h, r, &h->recs);
    h->pos = 0;
    return OK;
}

/* the next record of the started request as text: market,code,date,time,price,volume */
int HQD_ReqNextMarketData(Hqd *h, const MdaReq *r, char **out, unsigned *size, int *end)
{
    LOGIN;
    *end = 1;
    *size = 0;
    if (h->pos >= h->nrec) return err(h, NODATA, 0);
    Rec *x = &h->recs[h->pos++];
    *out = malloc(96);
    *size = sprintf(*out, "%d,%s,%u,%u,%u,%u", x->h.market, x->h.code, x->d.date, x->d.time, x->d.price, x->d.volume);
    *end = h->pos >= h->nrec;
    return OK;
}

int HQD_ReqMarketData_CB(Hqd *h, const MdaReq *r, OnData f, void *user)
{
    Rec *x;
    int n;
    LOGIN;
    n = mda_load(h, r, &x);
    h->stop = 0;
    for (int i = 0; i < n && !h->stop; i++) f(&x[i], sizeof *x, user);
    free(x);
    return n ? OK : err(h, NODATA, 0);
}

int HQD_ReqMarketData_CB_Stop(Hqd *h) { h->stop = 1; return OK; }

/* the codes of mda.csv on a day as text lines: market,code */
int HQD_ReadMdaCodeTab(Hqd *h, unsigned y, unsigned m, unsigned d, char **out, unsigned *size)
{
    MdaReq r = { "0xff", y * 10000 + m * 100 + d, 0, y * 10000 + m * 100 + d + 1, 0 };
    Rec *x;
    int n, len = 0;
    LOGIN;
    n = mda_load(h, &r, &x);
    *out = calloc(n * 40 + 1, 1);
    for (int i = 0; i < n; i++) {
        char s[40] = "\n";
        int k = sprintf(s + 1, "%d,%s\n", x[i].h.market, x[i].h.code);
        if (strncmp(*out, s + 1, k) && !strstr(*out, s)) len += sprintf(*out + len, "%s", s + 1);
    }
    free(x);
    *size = len;
    return OK;
}
