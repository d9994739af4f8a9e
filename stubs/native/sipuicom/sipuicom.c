/* Stand-in for sipuicom.dll (real-time quotes): the TDR_* functions that SipMarketApi calls.
   Data: <slibpath>/quotes.csv, slibpath being TDR_Create's first argument (no file: TDR_Create returns 0).
   One snapshot a line, other lines skipped; the lines of one market and code are its history, oldest first,
   the last one is its current snapshot; the first lines of each code make the code table:
     kind,market,code,name,date,time,preclose,open,high,low,last,volume,turnover,highlimit,lowlimit,bids,asks
   kind S stock, I index, F futures; prices in 厘 (1/1000); date YYYYMMDD, time HHMMSSmmm;
   bids, asks: up to 10 "price:volume" pairs separated by spaces, best first.
   Service -> struct (pushes, history, abstract data): S 4 Stock_MarketDataL1, S 6 and 9 Stock_MarketDataL2,
   I 0 Stock_IndexData, F 1 Futures_MarketData; other pairs give no data.
   Subscribing pushes the code's lines (abstract ID: from uPos) through ONRECEIVEDATA before it returns;
   the market ID pushed is HqdApi's (SH 1, SZ 2, CFFEX 3, CZCE 4, DCE 5, SHFE 6, SHOP 8).
   Disconnect drops the subscriptions unless bAutoReRss. Get* snapshots read the file, Req* need a connection.
   Not acted on: subscribe modes, bSnapshot, logins and TDA passwords (no server to check them against).
   Returns: 0 ok, -1 bad handle, 1 not connected, 2 unknown code, ID, user or subscription, 3 bad argument. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef void (*ONDATA)(void *, int, int, const char *, const char *, int, void *, int);

#pragma pack(push, 1)
typedef struct { int nTime, nStatus; unsigned nPreClose, nOpen, nHigh, nLow, nMatch, nAskPrice[5], nAskVol[5], nBidPrice[5], nBidVol[5], nNumTrades;
    long long iVolume, iTurnover; unsigned nHighLimited, nLowLimited; char sTradingPhraseCode[8]; int nPreIOPV, nIOPV; } L1;
typedef struct { int nTime, nStatus; unsigned nPreClose, nOpen, nHigh, nLow, nMatch, nAskPrice[10], nAskVol[10], nBidPrice[10], nBidVol[10], nNumTrades;
    long long iVolume, iTurnover, nTotalBidVol, nTotalAskVol; unsigned nWeightedAvgBidPrice, nWeightedAvgAskPrice; int nIOPV, nYieldToMaturity;
    unsigned nHighLimited, nLowLimited; char sPrefix[4]; int nSyl1, nSyl2, nSD2; char sTradingPhraseCode[8]; int nPreIOPV; } L2;
typedef struct { int nTime, nOpenIndex, nHighIndex, nLowIndex, nLastIndex; long long iTotalVolume, iTurnover; int nPreCloseIndex; } IDX;
typedef struct { int nTime, nStatus; long long iPreOpenInterest; unsigned nPreClose, nPreSettlePrice, nOpen, nHigh, nLow, nMatch;
    long long iVolume, iTurnover, iOpenInterest; unsigned nClose, nSettlePrice, nHighLimited, nLowLimited; int nPreDelta, nCurrDelta;
    unsigned nAskPrice[5], nAskVol[5], nBidPrice[5], nBidVol[5]; } FUT;
typedef struct { unsigned npos, nlist; } POS;
typedef struct { int uKey, ucRes1; char sCode[28], sName[28]; } CODE;
typedef struct { unsigned uId; int nErr; char sData[8176]; unsigned char uRes1[4]; unsigned uRes2; char sMarket[8], sCode[28]; } ABS;
typedef struct { unsigned usLen, uPos; char sData[8186]; } HIS;
#pragma pack(pop)

typedef struct { char kind, mkt[8], code[28], name[28]; int date, time; unsigned pre, open, high, low, last, up, down, bp[10], bv[10], ap[10], av[10];
    long long vol, amt; } Rec;
typedef struct { int sec, svc; char mkt[8]; } Sub;  /* sec: first line of the code, -1 for the whole market mkt */
typedef struct { int sec, svc, on; } Abs;
typedef struct {
    int used, conn, autorss, n, nsub, nabs, nusr, ptype, pport;
    Rec *r; ONDATA fd; void *pd;
    Sub sub[256]; Abs abs[256]; unsigned usr[64][2]; char phost[64];
} Api;
static Api apis[64];

static Api *get(int h) { return h > 0 && h <= 64 && apis[h - 1].used ? &apis[h - 1] : NULL; }
static int same(Api *a, int i, int s) { return !strcmp(a->r[i].mkt, a->r[s].mkt) && !strcmp(a->r[i].code, a->r[s].code); }
static int find(Api *a, const char *m, const char *c)
{
    int i;
    for (i = 0; i < a->n; i++) if (!strcmp(a->r[i].mkt, m) && !strcmp(a->r[i].code, c)) return i;
    return -1;
}
static int first(Api *a, int i) { return find(a, a->r[i].mkt, a->r[i].code) == i; }
static int last(Api *a, int s) { int i, k = s; for (i = s; i < a->n; i++) if (same(a, i, s)) k = i; return k; }
static int nrec(Api *a, int s) { int i, k = 0; for (i = s; i < a->n; i++) k += same(a, i, s); return k; }
static int mktid(const char *m)
{
    static const char *ids[] = { "", "SH", "SZ", "CFFEX", "CZCE", "DCE", "SHFE", "", "SHOP" };
    int i;
    for (i = 1; i < 9; i++) if (*m && !strcmp(ids[i], m)) return i;
    return 0;
}

#define COMMON(k) d->nTime = r->time; d->nPreClose = r->pre; d->nOpen = r->open; d->nHigh = r->high; d->nLow = r->low; d->nMatch = r->last; \
    d->iVolume = r->vol; d->iTurnover = r->amt; d->nHighLimited = r->up; d->nLowLimited = r->down; \
    for (i = 0; i < k; i++) { d->nBidPrice[i] = r->bp[i]; d->nBidVol[i] = r->bv[i]; d->nAskPrice[i] = r->ap[i]; d->nAskVol[i] = r->av[i]; }

/* writes the struct of service svc from line r, returns its size (0: no such data) */
static int fill(Rec *r, int svc, void *out)
{
    int i;
    if (r->kind == 'S' && svc == 4) { L1 *d = out; memset(d, 0, sizeof *d); COMMON(5) return sizeof *d; }
    if (r->kind == 'S' && (svc == 6 || svc == 9)) {
        L2 *d = out; long long bpv = 0, apv = 0;
        memset(d, 0, sizeof *d); COMMON(10)
        for (i = 0; i < 10; i++) {
            d->nTotalBidVol += r->bv[i]; bpv += (long long)r->bp[i] * r->bv[i];
            d->nTotalAskVol += r->av[i]; apv += (long long)r->ap[i] * r->av[i];
        }
        d->nWeightedAvgBidPrice = d->nTotalBidVol ? bpv / d->nTotalBidVol : 0;
        d->nWeightedAvgAskPrice = d->nTotalAskVol ? apv / d->nTotalAskVol : 0;
        return sizeof *d;
    }
    if (r->kind == 'I' && svc == 0) {
        IDX d = { r->time, r->open, r->high, r->low, r->last, r->vol, r->amt, r->pre };
        memcpy(out, &d, sizeof d); return sizeof d;
    }
    if (r->kind == 'F' && svc == 1) { FUT *d = out; memset(d, 0, sizeof *d); COMMON(5) return sizeof *d; }
    return 0;
}

/* pushes the lines of the code whose first line is s, from its from-th line on */
static void push(Api *a, int s, int svc, unsigned from)
{
    char buf[512];
    unsigned k = 0;
    int i, len;
    for (i = s; i < a->n; i++)
        if (same(a, i, s) && k++ >= from && a->fd && (len = fill(&a->r[i], svc, buf)))
            a->fd(a->pd, a->r[i].date, mktid(a->r[i].mkt), a->r[i].code, a->r[i].name, svc, buf, len);
}

static int subof(Api *a, int s, const char *m, int svc)
{
    int j;
    for (j = 0; j < a->nsub; j++) if (a->sub[j].sec == s && a->sub[j].svc == svc && (s >= 0 || !strcmp(a->sub[j].mkt, m))) return j;
    return -1;
}
static void addsub(Api *a, int s, const char *m, int svc)
{
    if (subof(a, s, m, svc) >= 0 || a->nsub == 256) return;
    a->sub[a->nsub].sec = s; a->sub[a->nsub].svc = svc; snprintf(a->sub[a->nsub++].mkt, 8, "%s", m);
}
static int delsub(Api *a, int s, const char *m, int svc)
{
    int j = subof(a, s, m, svc);
    if (j < 0) return 2;
    a->sub[j] = a->sub[--a->nsub];
    return 0;
}
static void clear(Api *a) { int j; a->nsub = 0; for (j = 0; j < a->nabs; j++) a->abs[j].on = 0; }

static const char *levels(const char *p, unsigned *px, unsigned *vol)
{
    int i = 0, n;
    while (i < 10 && sscanf(p, " %u:%u%n", &px[i], &vol[i], &n) == 2) { p += n; i++; }
    p = strchr(p, ',');
    return p ? p + 1 : "";
}

int TDR_Create(const char *path, ONDATA fd, void *pd, void *fe, void *pe, int snapshot, int autorss)
{
    char fn[1024], line[1024];
    FILE *f;
    Api *a;
    Rec r;
    int i, n;
    snprintf(fn, sizeof fn, "%s/quotes.csv", path);
    if (!(f = fopen(fn, "r"))) return 0;
    for (i = 0; i < 64 && __sync_lock_test_and_set(&apis[i].used, 1); i++);
    if (i == 64) { fclose(f); return 0; }
    a = &apis[i]; a->fd = fd; a->pd = pd; a->autorss = autorss;
    while (fgets(line, sizeof line, f)) {
        memset(&r, 0, sizeof r); n = 0;
        if (sscanf(line, "%c,%7[^,],%27[^,],%27[^,],%d,%d,%u,%u,%u,%u,%u,%lld,%lld,%u,%u,%n", &r.kind, r.mkt, r.code, r.name, &r.date, &r.time,
                   &r.pre, &r.open, &r.high, &r.low, &r.last, &r.vol, &r.amt, &r.up, &r.down, &n) < 15) continue;
        if (n) levels(levels(line + n, r.bp, r.bv), r.ap, r.av);
        a->r = realloc(a->r, ++a->n * sizeof r);
        a->r[a->n - 1] = r;
    }
    fclose(f);
    return i + 1;
}

void TDR_Destroy(int h) { Api *a = get(h); if (a) { free(a->r); memset(a, 0, sizeof *a); } }

static int connect_(int h, const char *ip, int port)
{
    Api *a = get(h);
    if (!a) return -1;
    if (!ip || !*ip || port <= 0) return 3;
    a->conn = 1;
    return 0;
}
int TDR_ConnectByStatic(int h, const char *ip, int port, const char *user, const char *pass, const char *infoip, int infoport, int mode, int timeout)
{ return connect_(h, ip, port); }
int TDR_ConnectByDynamic(int h, const char *ip, int port, int iptype, int wantype, const char *user, const char *pass, int mode, int timeout)
{ return connect_(h, ip, port); }
int TDR_DisConnect(int h) { Api *a = get(h); if (!a) return -1; a->conn = 0; if (!a->autorss) clear(a); return 0; }
int TDR_IsConnected(int h) { Api *a = get(h); return a && a->conn; }

int TDR_SubscribeByCode(int h, const char *m, const char *c, unsigned char mode, int svc)
{
    Api *a = get(h);
    int s;
    if (!a) return -1;
    if (!a->conn) return 1;
    if ((s = find(a, m, c)) < 0) return 2;
    addsub(a, s, m, svc);
    push(a, s, svc, 0);
    return 0;
}
int TDR_UnsubscribeByCode(int h, const char *m, const char *c, int svc)
{
    Api *a = get(h);
    int s;
    if (!a) return -1;
    return (s = find(a, m, c)) < 0 ? 2 : delsub(a, s, m, svc);
}
static int group(int h, const char *m, const char *codes, unsigned char mode, int svc, int sub)
{
    char buf[4096], *c, *sp;
    int r = 0, e;
    snprintf(buf, sizeof buf, "%s", codes);
    for (c = strtok_r(buf, ",", &sp); c; c = strtok_r(NULL, ",", &sp))
        if ((e = sub ? TDR_SubscribeByCode(h, m, c, mode, svc) : TDR_UnsubscribeByCode(h, m, c, svc))) r = e;
    return r;
}
int TDR_SubscribeByGroup(int h, const char *m, const char *codes, unsigned char mode, int svc) { return group(h, m, codes, mode, svc, 1); }
int TDR_UnsubscribeByGroup(int h, const char *m, const char *codes, int svc) { return group(h, m, codes, 0, svc, 0); }
int TDR_SubscribeByMarket(int h, const char *m, unsigned char mode, int svc)
{
    Api *a = get(h);
    int i, k = 0;
    if (!a) return -1;
    if (!a->conn) return 1;
    for (i = 0; i < a->n; i++) if (!strcmp(a->r[i].mkt, m) && first(a, i)) { push(a, i, svc, 0); k++; }
    if (!k) return 2;
    addsub(a, -1, m, svc);
    return 0;
}
int TDR_UnsubscribeByMarket(int h, const char *m, int svc) { Api *a = get(h); return a ? delsub(a, -1, m, svc) : -1; }
int TDR_UnsubscribeAll(int h) { Api *a = get(h); if (!a) return -1; clear(a); return 0; }

static int snap(int h, const char *m, const char *c, void *out, int svc, int req)
{
    Api *a = get(h);
    int s;
    if (!a) return -1;
    if (req && !a->conn) return 1;
    return (s = find(a, m, c)) < 0 || !fill(&a->r[last(a, s)], svc, out) ? 2 : 0;
}
int TDR_GetStockMarketL1Data(int h, const char *m, const char *c, void *d) { return snap(h, m, c, d, 4, 0); }
int TDR_ReqStockMarketL1Data(int h, const char *m, const char *c, void *d) { return snap(h, m, c, d, 4, 1); }
int TDR_GetStockMarketData(int h, const char *m, const char *c, void *d) { return snap(h, m, c, d, 9, 0); }
int TDR_ReqStockMarketData(int h, const char *m, const char *c, void *d) { return snap(h, m, c, d, 9, 1); }
int TDR_GetIndexMarketData(int h, const char *m, const char *c, void *d) { return snap(h, m, c, d, 0, 0); }
int TDR_ReqIndexMarketData(int h, const char *m, const char *c, void *d) { return snap(h, m, c, d, 0, 1); }
int TDR_GetFuturesMarketData(int h, const char *m, const char *c, void *d) { return snap(h, m, c, d, 1, 0); }
int TDR_ReqFuturesMarketData(int h, const char *m, const char *c, void *d) { return snap(h, m, c, d, 1, 1); }

static int walk(int h, const char *m, POS *pos, CODE *code, int from)
{
    Api *a = get(h);
    int i;
    if (!a || !a->conn) return 0;
    for (i = from; i < a->n; i++)
        if (!strcmp(a->r[i].mkt, m) && first(a, i)) {
            pos->npos = i;
            memset(code, 0, sizeof *code);
            code->uKey = i + 1; strcpy(code->sCode, a->r[i].code); strcpy(code->sName, a->r[i].name);
            return 1;
        }
    return 0;
}
int TDR_GetCodeTableFirst(int h, const char *m, POS *pos, CODE *code) { return walk(h, m, pos, code, 0); }
int TDR_GetCodeTableNext(int h, const char *m, POS *pos, CODE *code) { return walk(h, m, pos, code, pos->npos + 1); }

static Abs *absid(Api *a, unsigned id) { return id > 0 && id <= (unsigned)a->nabs ? &a->abs[id - 1] : NULL; }
int TDR_GenerateAbstract(int h, const char *m, const char *c, int svc, unsigned *id)
{
    Api *a = get(h);
    int s, j;
    if (!a) return -1;
    if ((s = find(a, m, c)) < 0) return 2;
    for (j = 0; j < a->nabs && (a->abs[j].sec != s || a->abs[j].svc != svc); j++);
    if (j == 256) return 3;
    if (j == a->nabs) { a->abs[j].sec = s; a->abs[j].svc = svc; a->abs[a->nabs++].on = 0; }
    *id = j + 1;
    return 0;
}
int TDR_SubscribeByAbstractID(int h, unsigned id, unsigned char mode, unsigned pos)
{
    Api *a = get(h);
    Abs *b;
    if (!a) return -1;
    if (!a->conn) return 1;
    if (!(b = absid(a, id))) return 2;
    b->on = 1;
    push(a, b->sec, b->svc, pos == 0xFFFFFFFF ? nrec(a, b->sec) - 1 : pos);
    return 0;
}
int TDR_UnSubscribeByAbstractID(int h, unsigned id)
{
    Api *a = get(h);
    Abs *b;
    if (!a) return -1;
    if (!(b = absid(a, id)) || !b->on) return 2;
    b->on = 0;
    return 0;
}
int TDR_SubscribeByAbstractIDS(int h, const unsigned *id, const unsigned char *mode, const unsigned *pos, unsigned char *err, int n)
{
    int i;
    if (!get(h)) return -1;
    for (i = 0; i < n; i++) err[i] = TDR_SubscribeByAbstractID(h, id[i], mode[i], pos[i]);
    return 0;
}
int TDR_UnSubscribeByAbstractIDS(int h, const unsigned *id, int n)
{
    int i, r = 0, e;
    for (i = 0; i < n; i++) if ((e = TDR_UnSubscribeByAbstractID(h, id[i]))) r = e;
    return r;
}
/* fills each ABS of pt (uId set by the caller) with the ID's current snapshot */
int TDR_ReqDataByAbstractID(int h, ABS *pt, int n)
{
    Api *a = get(h);
    Abs *b;
    Rec *r;
    unsigned id;
    int i;
    if (!a) return -1;
    if (!a->conn) return 1;
    for (i = 0; i < n; i++) {
        id = pt[i].uId;
        memset(&pt[i], 0, sizeof *pt);
        pt[i].uId = id; pt[i].nErr = 2;
        if (!(b = absid(a, id))) continue;
        r = &a->r[last(a, b->sec)];
        pt[i].nErr = fill(r, b->svc, pt[i].sData) ? 0 : 2;
        strcpy(pt[i].sMarket, r->mkt); strcpy(pt[i].sCode, r->code);
    }
    return 0;
}
/* fills up to n HIS of pt with the code's lines from position pos (0xFFFFFFFF: the last one) */
int TDR_ReqHistoryData(int h, const char *m, const char *c, int svc, unsigned pos, HIS *pt, int n, int *recs)
{
    Api *a = get(h);
    unsigned p = 0;
    int s, i, k = 0, len;
    if (!a) return -1;
    if (!a->conn) return 1;
    if ((s = find(a, m, c)) < 0) return 2;
    if (pos == 0xFFFFFFFF) pos = nrec(a, s) - 1;
    for (i = s; i < a->n && k < n; i++)
        if (same(a, i, s) && p++ >= pos && (len = fill(&a->r[i], svc, pt[k].sData))) { pt[k].usLen = len; pt[k++].uPos = p - 1; }
    *recs = k;
    return 0;
}

int TDR_AddTdaUser(int h, unsigned data, const char *user, const char *pass)
{
    Api *a = get(h);
    unsigned u = strtoul(user, NULL, 10);
    int j;
    if (!a) return -1;
    if (!u) return 3;
    for (j = 0; j < a->nusr; j++) if (a->usr[j][0] == data && a->usr[j][1] == u) return 0;
    if (a->nusr == 64) return 3;
    a->usr[a->nusr][0] = data; a->usr[a->nusr++][1] = u;
    return 0;
}
int TDR_DelTdaUser(int h, unsigned data, unsigned u)
{
    Api *a = get(h);
    int j;
    if (!a) return -1;
    for (j = 0; j < a->nusr; j++)
        if (a->usr[j][0] == data && a->usr[j][1] == u) {
            memmove(a->usr[j], a->usr[j + 1], (--a->nusr - j) * sizeof a->usr[0]);
            return 0;
        }
    return 2;
}
/* users: the C# `ref uint[]`, a pointer to the array's pointer */
int TDR_GetTdaUser(int h, unsigned data, unsigned **users, unsigned size, unsigned *ret)
{
    Api *a = get(h);
    unsigned k = 0;
    int j;
    if (!a) return -1;
    for (j = 0; j < a->nusr; j++) if (a->usr[j][0] == data && k < size) (*users)[k++] = a->usr[j][1];
    *ret = k;
    return 0;
}

int TDR_SetProxyServer(int h, int type, const char *host, int port, const char *user, const char *pass)
{
    Api *a = get(h);
    if (!a) return -1;
    if (type < 0 || type > 2 || (type && (!host || !*host || port <= 0))) return 3;
    a->ptype = type; a->pport = port; snprintf(a->phost, sizeof a->phost, "%s", host ? host : "");
    return 0;
}
