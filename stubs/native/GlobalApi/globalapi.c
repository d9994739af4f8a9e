/* Stand-in for GlobalApi.dll, the trading counter's DLL that Quant.UnifiedApi.GlobalApi declares and TradeService
   calls (src/Quant.UnifiedApi/TradeService.cs). Built by build.sh into libGlobalApi.so, mapped by
   stubs/Quant.UnifiedApi.dll.config. A counter in memory: sessions by handle, logins checked against a data file,
   and what the algorithm-order screens of Quant.Strategies.DynamicTrade ask for: trade numbers, sequence and quote
   orders, funds, positions, credit, the operation log. Opens no socket: any non-empty address is taken.

DATA FILE: path in the environment setting GLOBALAPI_DATA, read at the first login. One item a line, fields
separated by blanks, lines starting with '#' are comments:
  account  <login account> <password> <token (dynamic password)>
  fund     <fundid> <login account> <creditflag: 0 normal, 1 credit> <fund balance> <finance available credit> <available credit>
  position <fundid> <marketid> <stkcode> <available quantity> <margin (lendable) quantity>

FORMAT. A request (parameter of Stock_DoTrade; fixedParameter + parameter of Stock_DoTradeWithFixedParameter, read
as one) is key=value pairs separated by SOH (0x01, C# '\u0001'); keys are lower case; missing numbers read as 0.
A reply (retMsg, errorMsg) is lines separated by '\n'. The first line is
  code=<n>SOHmsg=<text>[SOHtotal=<n>]      code 0 = success; errors: code -1 (-2: reply longer than msgSize)
and the return value is the code. Then one record per line: key=value pairs separated by SOH.
Dates yyyyMMdd, times HHmmss (local time); amounts "%.2f", quantities "%.0f".

FUNCTIONS
  Stock_ConnectGateway, Stock_ConnectServer: refuse an empty address; ConnectServer gives a session handle (1..64).
  Stock_LoginSFJY: loginAccount + loginPassword are checked (other arguments ignored). Stock_LoginSFJYByToken: also
    dynamicpwd must equal the account's token. Reply records: fundid creditflag, one per fund of the account.
  Stock_DoTrade / Stock_DoTradeWithFixedParameter: need a login (loginOrgid, loginAccount ignored), funcID below.
  Stock_DisconnectServer(handle, freeMem): ends the session.
  Stock_RegisterReport(handle, cb) (cb NULL unregisters): cb(handle, report) is called synchronously, on the calling
    thread, at each status change of an algorithm order of the session's account. report = one record:
    reporttype=0 kind tradeno strategyno fundid status begintime endtime.
 funcID  what                 request -> reply records
 410001  new trade number     fundid -> tradeno (unique across funds)
 410101  sequence order (时序)  add or stop (ORDERS below), fields of StockApi.AddSequenceDynamicOrder: strategyno
         substrategyno tradeno stparamid fundid msgid wapexec waptype parentorderid stkcode marketid stktype tradetype
         bsflag credittype orderqtytype orderqty orderamount subordermaxqty orderpricetype orderpricelevel orderprice
         floatpoint orderlimitprice ordersfrequency subordervalidperiod ordernumlimittype fixvalue marketdeep
         markettraderatio ordermaxprice orderminprice orderlimitpricetype starttime startmode mintradeunit executetime
 410102  quote order (盘口)     the same for StockApi.AddQuoteDynamicOrder (its fields: the ones above without
         ordersfrequency ordernumlimittype fixvalue ordermaxprice orderminprice orderlimitpricetype executetime)
 410103  delete order         tradeno fundid -> none; refused while the order runs (status 1)
 410111  list sequence orders strategyno substrategyno(-1 all) fundid("" all) date(0 all) pageindex(0 first)
                              pagesize(0 all) -> total=<matches> on the first line; order records of the page by tradeno
 410112  list quote orders    the same
 410113  read one order       tradeno -> order record
 410201  fund                 fundid -> fundid creditflag fundbal fundavl fundfrz
 410202  available quantity   fundid marketid stkcode -> availqty (0 without position)
 410203  asset balance        fundid -> financeavailablecredit availablecredit
 410204  margin quantity      fundid marketid stkcode price -> marginqty (lendable; if price>0 at most
                              availablecredit/price, in 100s)
 410301  add operation log    strategyno tradeno fundid("" allowed) content -> none
 410302  list operation log   strategyno(-1 all) fundid("" all) date(0 all) -> logdate logtime strategyno tradeno
                              fundid content
ORDERS. wapexec 0 (Network) adds: tradeno from 410001, unused; fundid of the account. It freezes, by bsflag+credittype,
  with price = orderprice, or orderlimitprice if orderprice is 0: B0 fundavl -= orderqty*price; B1 financeavailablecredit
  and availablecredit -= orderqty*price; S0 the position's availqty -= orderqty; S2 its marginqty -= orderqty; refused
  if short. Status 0 (waiting) if startmode 1 and starttime is later today, else 1 (running, begintime = now); a waiting
  order turns 1 at its starttime (checked at each request). wapexec 1 (Stop), or 2 (Active) with waptype 1 (Lift),
  stops order tradeno of that kind in status 0 or 1: status 3 (stopped), endtime = now, frozen part released. Delete releases it
  too and reports status c. (C# enums: WapExec Network 0, Stop 1, Active 2; WapType None 0, Lift 1, sequence 2, quote 3.)
  Order record: kind (S sequence, Q quote) status orderdate ordertime begintime endtime hasorderedqty finishprocess
  (no child orders are placed here: both 0), then every pair of the adding request as sent. */
#define _GNU_SOURCE
#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define SOH "\x01"
typedef void (*ReportCb)(void *handle, const char *report);
typedef struct { char *p; size_t n, cap; } Buf;
typedef struct { char id[32], pwd[64], token[64]; } Acct;
typedef struct { char id[32], flag[4]; int acct; double bal, avl, fin, cred; } Fund;
typedef struct { int fund; char mkt[8], code[16]; double avl, margin; } Pos;
typedef struct { int used, acct; ReportCb cb; } Sess;
typedef struct { int no, acct, fund, pos, del, date, time, begin, end, strategy; char kind, st, frzk; double frz; char *kv; } Order;
typedef struct { int acct, strategy, tradeno, date, time; char fund[32]; char *content; } Log;

static pthread_mutex_t mu = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP;
static Acct accts[64]; static Fund funds[64]; static Pos pos[256]; static Sess sess[64];
static int nacct, nfund, npos, loaded, lasttradeno;
static Order *ords; static int nord;
static Log *logs; static int nlog;

static void bp(Buf *b, const char *fmt, ...)
{
    for (;;) {
        size_t room = b->cap - b->n;
        va_list a; va_start(a, fmt);
        int k = vsnprintf(b->p ? b->p + b->n : NULL, b->p ? room : 0, fmt, a);
        va_end(a);
        if (b->p && (size_t)k < room) { b->n += k; return; }
        b->cap = b->cap * 2 + k + 256; b->p = realloc(b->p, b->cap);
    }
}

static void now(int *date, int *tm)
{
    time_t t = time(NULL); struct tm x; localtime_r(&t, &x);
    *date = (x.tm_year + 1900) * 10000 + (x.tm_mon + 1) * 100 + x.tm_mday;
    *tm = x.tm_hour * 10000 + x.tm_min * 100 + x.tm_sec;
}

/* value of key in a SOH-separated request, "" when missing */
static const char *kv(const char *q, const char *key, char *out, size_t n)
{
    size_t kl = strlen(key);
    out[0] = 0;
    for (const char *p = q; p && *p; p = strchr(p, 1), p = p ? p + 1 : NULL) {
        if (strncmp(p, key, kl) == 0 && p[kl] == '=') {
            const char *v = p + kl + 1, *e = strchr(v, 1);
            size_t l = e ? (size_t)(e - v) : strlen(v);
            if (l >= n) l = n - 1;
            memcpy(out, v, l); out[l] = 0;
            break;
        }
    }
    return out;
}
static int kvi(const char *q, const char *key) { char v[64]; return atoi(kv(q, key, v, sizeof v)); }
static double kvd(const char *q, const char *key) { char v[64]; return atof(kv(q, key, v, sizeof v)); }

static int fail(char *msg, const char *text) { snprintf(msg, 256, "%s", text); return -1; }

/* writes code, message, records into ret; returns the code */
static int reply(char *ret, int size, int code, const char *msg, int total, Buf *body)
{
    Buf b = {0};
    bp(&b, "code=%d" SOH "msg=%s", code, msg);
    if (total >= 0) bp(&b, SOH "total=%d", total);
    bp(&b, "\n%.*s", body ? (int)body->n : 0, body && body->p ? body->p : "");
    if (ret && size > 0) {
        if (b.n < (size_t)size) memcpy(ret, b.p, b.n + 1);
        else { code = -2; snprintf(ret, size, "code=-2" SOH "msg=reply longer than msgSize\n"); }
    }
    free(b.p);
    return code;
}

static int load(void)
{
    const char *path = getenv("GLOBALAPI_DATA");
    FILE *f = path ? fopen(path, "r") : NULL;
    char line[512], kind[16], a[64], b[64], c[64];
    double x, y, z;
    if (!f) return -1;
    while (fgets(line, sizeof line, f)) {
        if (sscanf(line, "%15s", kind) != 1 || kind[0] == '#') continue;
        if (!strcmp(kind, "account") && nacct < 64 && sscanf(line, "%*s %31s %63s %63s", a, b, c) == 3) {
            Acct *t = &accts[nacct++]; strcpy(t->id, a); strcpy(t->pwd, b); strcpy(t->token, c);
        } else if (!strcmp(kind, "fund") && nfund < 64 && sscanf(line, "%*s %31s %63s %3s %lf %lf %lf", a, b, c, &x, &y, &z) == 6) {
            Fund *t = &funds[nfund++]; strcpy(t->id, a); strcpy(t->flag, c);
            t->bal = t->avl = x; t->fin = y; t->cred = z; t->acct = -1;
            for (int i = 0; i < nacct; i++) if (!strcmp(accts[i].id, b)) t->acct = i;
        } else if (!strcmp(kind, "position") && npos < 256 && sscanf(line, "%*s %31s %7s %15s %lf %lf", a, b, c, &x, &y) == 5) {
            Pos *t = &pos[npos]; t->fund = -1;
            for (int i = 0; i < nfund; i++) if (!strcmp(funds[i].id, a)) t->fund = i;
            if (t->fund < 0) continue;
            strcpy(t->mkt, b); strcpy(t->code, c); t->avl = x; t->margin = y; npos++;
        }
    }
    fclose(f);
    loaded = 1;
    return 0;
}

static Sess *session(void *h)
{
    intptr_t i = (intptr_t)h;
    return i >= 1 && i <= 64 && sess[i - 1].used ? &sess[i - 1] : NULL;
}

/* fund of the session's account by id, -1 when not found */
static int fund(Sess *s, const char *id)
{
    for (int i = 0; i < nfund; i++) if (funds[i].acct == s->acct && !strcmp(funds[i].id, id)) return i;
    return -1;
}

static int position(int f, const char *q)
{
    char m[16], c[32];
    kv(q, "marketid", m, sizeof m); kv(q, "stkcode", c, sizeof c);
    for (int i = 0; i < npos; i++) if (pos[i].fund == f && !strcmp(pos[i].mkt, m) && !strcmp(pos[i].code, c)) return i;
    return -1;
}

static void push(Order *o)
{
    char r[256], f[32];
    strcpy(f, funds[o->fund].id);
    snprintf(r, sizeof r, "reporttype=0" SOH "kind=%c" SOH "tradeno=%d" SOH "strategyno=%d" SOH "fundid=%s" SOH "status=%s" SOH
             "begintime=%d" SOH "endtime=%d", o->kind, o->no, o->strategy, f, o->del ? "c" : (char[]){o->st, 0}, o->begin, o->end);
    for (int i = 0; i < 64; i++)
        if (sess[i].used && sess[i].cb && sess[i].acct == o->acct) sess[i].cb((void *)(intptr_t)(i + 1), r);
}

/* a waiting order starts at its start time */
static void tick(void)
{
    int d, t;
    now(&d, &t);
    for (int i = 0; i < nord; i++) {
        Order *o = &ords[i];
        if (o->del || o->st != '0' || (o->date == d && kvi(o->kv, "starttime") > t)) continue;
        o->st = '1'; o->begin = t;
        push(o);
    }
}

/* applies the order's freeze with sign +1, or gives it back with -1 */
static void freeze(Order *o, int sign)
{
    Fund *f = &funds[o->fund];
    double v = sign * o->frz;
    if (o->frzk == 'F') f->avl -= v;
    if (o->frzk == 'C') { f->fin -= v; f->cred -= v; }
    if (o->frzk == 'P') pos[o->pos].avl -= v;
    if (o->frzk == 'M') pos[o->pos].margin -= v;
    if (sign < 0) o->frzk = 0;
}

static Order *find(Sess *s, int no)
{
    for (int i = 0; i < nord; i++) if (ords[i].no == no && !ords[i].del && ords[i].acct == s->acct) return &ords[i];
    return NULL;
}

static void record(Buf *b, Order *o)
{
    bp(b, "kind=%c" SOH "status=%c" SOH "orderdate=%d" SOH "ordertime=%d" SOH "begintime=%d" SOH "endtime=%d" SOH
       "hasorderedqty=0" SOH "finishprocess=0" SOH "%s\n", o->kind, o->st, o->date, o->time, o->begin, o->end, o->kv);
}

/* 410101 / 410102: add or stop */
static int order(Sess *s, const char *q, char kind, char *msg)
{
    char id[32], bs[4], ct[4];
    int no = kvi(q, "tradeno"), exec = kvi(q, "wapexec"), d, t;
    Order *o = find(s, no);
    now(&d, &t);
    if (exec == 1 || (exec == 2 && kvi(q, "waptype") == 1)) {
        if (!o || o->kind != kind) return fail(msg, "order not found");
        if (o->st != '0' && o->st != '1') return fail(msg, "order is not active");
        o->st = '3'; o->end = t;
        freeze(o, -1);
        push(o);
        return 0;
    }
    if (exec != 0) return fail(msg, "unsupported wapexec/waptype");
    int f = fund(s, kv(q, "fundid", id, sizeof id));
    if (f < 0) return fail(msg, "fund not found");
    if (no <= 0 || no > lasttradeno) return fail(msg, "trade number not issued");
    for (int i = 0; i < nord; i++) if (ords[i].no == no) return fail(msg, "trade number in use");
    Order n = {0};
    n.no = no; n.acct = s->acct; n.fund = f; n.kind = kind; n.date = d; n.time = t; n.strategy = kvi(q, "strategyno");
    n.pos = position(f, q);
    double qty = kvd(q, "orderqty"), price = kvd(q, "orderprice");
    if (price == 0) price = kvd(q, "orderlimitprice");
    kv(q, "bsflag", bs, sizeof bs); strcat(bs, kv(q, "credittype", ct, sizeof ct));
    if (!strcmp(bs, "B0")) { n.frzk = 'F'; n.frz = qty * price; if (n.frz > funds[f].avl) return fail(msg, "insufficient funds"); }
    if (!strcmp(bs, "B1")) {
        n.frzk = 'C'; n.frz = qty * price;
        if (n.frz > funds[f].fin || n.frz > funds[f].cred) return fail(msg, "insufficient credit");
    }
    if (!strcmp(bs, "S0")) { n.frzk = 'P'; n.frz = qty; if (n.pos < 0 || qty > pos[n.pos].avl) return fail(msg, "insufficient quantity"); }
    if (!strcmp(bs, "S2")) { n.frzk = 'M'; n.frz = qty; if (n.pos < 0 || qty > pos[n.pos].margin) return fail(msg, "insufficient margin quantity"); }
    if (kvi(q, "startmode") == 1 && kvi(q, "starttime") > t) n.st = '0';
    else { n.st = '1'; n.begin = t; }
    n.kv = strdup(q);
    freeze(&n, 1);
    ords = realloc(ords, (nord + 1) * sizeof(Order));
    ords[nord] = n;
    push(&ords[nord++]);
    return 0;
}

static int list(Sess *s, const char *q, char kind, Buf *b, int *total)
{
    char id[32];
    int st = kvi(q, "strategyno"), sub = kvi(q, "substrategyno"), date = kvi(q, "date"), size = kvi(q, "pagesize");
    int from = kvi(q, "pageindex") * size, n = 0;
    kv(q, "fundid", id, sizeof id);
    for (int i = 0; i < nord; i++) {
        Order *o = &ords[i];
        if (o->del || o->kind != kind || o->acct != s->acct || o->strategy != st || (sub != -1 && kvi(o->kv, "substrategyno") != sub)
            || (id[0] && strcmp(funds[o->fund].id, id)) || (date && o->date != date)) continue;
        if (n >= from && (size <= 0 || n < from + size)) record(b, o);
        n++;
    }
    *total = n;
    return 0;
}

static int trade(void *h, const char *fid, const char *fixed, const char *par, char *ret, int size)
{
    char msg[256] = "ok", id[32], content[1024];
    Buf b = {0};
    int code = 0, total = -1, f, d, t;
    size_t lf = fixed ? strlen(fixed) : 0;
    char *q = malloc(lf + (par ? strlen(par) : 0) + 2);
    sprintf(q, "%s%s%s", fixed ? fixed : "", lf ? SOH : "", par ? par : "");
    pthread_mutex_lock(&mu);
    Sess *s = session(h);
    if (!s) code = fail(msg, "invalid handle");
    else if (s->acct < 0) code = fail(msg, "not logged in");
    else {
        tick();
        now(&d, &t);
        kv(q, "fundid", id, sizeof id);
        f = fund(s, id);
        int needfund = strcmp(fid, "410001") == 0 || strncmp(fid, "4102", 4) == 0;
        if (needfund && f < 0) code = fail(msg, "fund not found");
        else if (!strcmp(fid, "410001")) bp(&b, "tradeno=%d\n", ++lasttradeno);
        else if (!strcmp(fid, "410101")) code = order(s, q, 'S', msg);
        else if (!strcmp(fid, "410102")) code = order(s, q, 'Q', msg);
        else if (!strcmp(fid, "410103")) {
            Order *o = find(s, kvi(q, "tradeno"));
            if (!o || (id[0] && f != o->fund)) code = fail(msg, "order not found");
            else if (o->st == '1') code = fail(msg, "order is running");
            else { freeze(o, -1); o->del = 1; o->end = t; push(o); }
        }
        else if (!strcmp(fid, "410111")) code = list(s, q, 'S', &b, &total);
        else if (!strcmp(fid, "410112")) code = list(s, q, 'Q', &b, &total);
        else if (!strcmp(fid, "410113")) {
            Order *o = find(s, kvi(q, "tradeno"));
            if (o) record(&b, o); else code = fail(msg, "order not found");
        }
        else if (!strcmp(fid, "410201"))
            bp(&b, "fundid=%s" SOH "creditflag=%s" SOH "fundbal=%.2f" SOH "fundavl=%.2f" SOH "fundfrz=%.2f\n",
               id, funds[f].flag, funds[f].bal, funds[f].avl, funds[f].bal - funds[f].avl);
        else if (!strcmp(fid, "410202")) { int p = position(f, q); bp(&b, "availqty=%.0f\n", p < 0 ? 0 : pos[p].avl); }
        else if (!strcmp(fid, "410203"))
            bp(&b, "financeavailablecredit=%.2f" SOH "availablecredit=%.2f\n", funds[f].fin, funds[f].cred);
        else if (!strcmp(fid, "410204")) {
            int p = position(f, q);
            double m = p < 0 ? 0 : pos[p].margin, price = kvd(q, "price");
            if (price > 0 && funds[f].cred / price < m) m = (long)(funds[f].cred / price / 100) * 100;
            bp(&b, "marginqty=%.0f\n", m);
        }
        else if (!strcmp(fid, "410301")) {
            if (id[0] && f < 0) code = fail(msg, "fund not found");
            else {
                logs = realloc(logs, (nlog + 1) * sizeof(Log));
                Log *l = &logs[nlog++];
                l->acct = s->acct; l->strategy = kvi(q, "strategyno"); l->tradeno = kvi(q, "tradeno"); l->date = d; l->time = t;
                strcpy(l->fund, id); l->content = strdup(kv(q, "content", content, sizeof content));
            }
        }
        else if (!strcmp(fid, "410302")) {
            int st = kv(q, "strategyno", content, 64)[0] ? kvi(q, "strategyno") : -1, date = kvi(q, "date");
            for (int i = 0; i < nlog; i++) {
                Log *l = &logs[i];
                if (l->acct != s->acct || (st != -1 && l->strategy != st) || (id[0] && strcmp(l->fund, id)) || (date && l->date != date)) continue;
                bp(&b, "logdate=%d" SOH "logtime=%d" SOH "strategyno=%d" SOH "tradeno=%d" SOH "fundid=%s" SOH "content=%s\n",
                   l->date, l->time, l->strategy, l->tradeno, l->fund, l->content);
            }
        }
        else code = fail(msg, "unknown function ID");
    }
    pthread_mutex_unlock(&mu);
    code = reply(ret, size, code, msg, code ? -1 : total, code ? NULL : &b);
    free(b.p); free(q);
    return code;
}

int Stock_ConnectGateway(char *err, int size, const char *addr, int port, const char *user, const char *pwd, int timeout)
{
    char msg[256];
    if (!addr || !*addr) return reply(err, size, fail(msg, "empty address"), msg, -1, NULL);
    snprintf(msg, sizeof msg, "gateway %s:%d", addr, port);
    return reply(err, size, 0, msg, -1, NULL);
}

int Stock_ConnectServer(void **h, char *err, int size, const char *addr, int port, const char *user, const char *pwd,
                        const char *reqq, const char *ansq, int protocol, int timeout, const char *proxy, int ssl)
{
    char msg[256] = "full";
    int code = -1;
    if (!addr || !*addr) return reply(err, size, fail(msg, "empty address"), msg, -1, NULL);
    pthread_mutex_lock(&mu);
    for (int i = 0; i < 64; i++)
        if (!sess[i].used) {
            sess[i] = (Sess){1, -1, NULL};
            *h = (void *)(intptr_t)(i + 1);
            snprintf(msg, sizeof msg, "server %s:%d", addr, port);
            code = 0;
            break;
        }
    pthread_mutex_unlock(&mu);
    return reply(err, size, code, msg, -1, NULL);
}

void Stock_DisconnectServer(void *h, int freeMem)
{
    pthread_mutex_lock(&mu);
    Sess *s = session(h);
    if (s) s->used = 0;
    pthread_mutex_unlock(&mu);
}

int Stock_RegisterReport(void *h, ReportCb cb)
{
    pthread_mutex_lock(&mu);
    Sess *s = session(h);
    if (s) s->cb = cb;
    pthread_mutex_unlock(&mu);
    return s ? 0 : -1;
}

static int login(void *h, const char *account, const char *pwd, const char *token, char *ret, int size)
{
    char msg[256] = "ok";
    Buf b = {0};
    int code = 0, a = -1;
    pthread_mutex_lock(&mu);
    Sess *s = session(h);
    if (!s) code = fail(msg, "invalid handle");
    else if (!loaded && load()) code = fail(msg, "cannot read the GLOBALAPI_DATA file");
    else {
        for (int i = 0; i < nacct; i++) if (!strcmp(accts[i].id, account ? account : "")) a = i;
        if (a < 0) code = fail(msg, "account not found");
        else if (strcmp(accts[a].pwd, pwd ? pwd : "")) code = fail(msg, "wrong password");
        else if (token && strcmp(accts[a].token, token)) code = fail(msg, "wrong dynamic password");
        s->acct = code ? -1 : a;
        for (int i = 0; !code && i < nfund; i++)
            if (funds[i].acct == a) bp(&b, "fundid=%s" SOH "creditflag=%s\n", funds[i].id, funds[i].flag);
    }
    pthread_mutex_unlock(&mu);
    code = reply(ret, size, code, msg, -1, &b);
    free(b.p);
    return code;
}

int Stock_LoginSFJY(void *h, const char *orgid, const char *type, const char *account, const char *pwd, const char *netaddr,
                    char *ret, int size, const char *operorgid, const char *operway)
{
    return login(h, account, pwd, NULL, ret, size);
}

int Stock_LoginSFJYByToken(void *h, const char *orgid, const char *type, const char *account, const char *pwd, const char *dynamicpwd,
                           const char *tokenkind, const char *netaddr, char *ret, int size, const char *operorgid, const char *operway)
{
    return login(h, account, pwd, dynamicpwd ? dynamicpwd : "", ret, size);
}

int Stock_DoTrade(void *h, const char *fid, const char *par, char *ret, int size, const char *orgid, const char *account)
{
    return trade(h, fid, NULL, par, ret, size);
}

int Stock_DoTradeWithFixedParameter(void *h, const char *fid, const char *fixed, const char *par, char *ret, int size)
{
    return trade(h, fid, fixed, par, ret, size);
}
