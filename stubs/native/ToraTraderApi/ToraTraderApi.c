/* Stand-in for ToraTraderApi.dll: the C++ bridge over the Tora (奇点) stock trading API that
 * src/CSToraTraderApi/ToraTraderApi.cs P/Invokes. build.sh makes libToraTraderApi.so of it;
 * stubs/CSToraTraderApi.dll.config maps "ToraTraderApi.dll" and each decorated entry point
 * (?Connect@@YAXPAD0@Z ...) onto the plain names below. Linux/Mono only.
 *
 * It acts as a front that keeps what it is sent. It opens no sockets: every callback runs
 * synchronously inside the request that causes it. Requests return -1 before Connect; requests
 * other than login before a login get their answer with ErrorID 9 ("not logged in").
 *
 * Input (nothing canned):
 *  - Connect(FrontAddr, FlowPath) starts a fresh front and reads FlowPath/front.txt if there is one.
 *    Lines of words split by blanks ('#' starts a comment); ExchangeID and MarketID are one char:
 *      investor    <InvestorID> <InvestorName>
 *      account     <AccountID> <Available> <JZUsefulMoney>    Tora funds and the 集中交易(JZ) funds
 *      shareholder <ExchangeID> <ShareholderID> <MarketID>
 *      security    <ExchangeID> <SecurityID> <SecurityName> <LastPrice>
 *      position    <ExchangeID> <ShareholderID> <SecurityID> <Volume> <TotalPosCost>
 *  - The first ReqUserLogin after Connect sets the user and password (and DepartmentID);
 *    later logins must give the same ones.
 * Rules:
 *  - ReqOrderInsert: buy ('0') or sell ('1') only; an unknown security, a volume <= 0, a buy over the
 *    available funds or a sell over the available position is refused in OnRspOrderInsert. An accepted
 *    order gets OnRtnOrder (queued). A limit buy at or above the last price, a limit sell at or below
 *    it, or any other price type fills at once at the last price (OnRtnTrade, OnRtnOrder AllTraded);
 *    else it stays queued with its funds (buy) or position (sell) frozen. Bought shares are not
 *    available the same day (T+1).
 *  - ReqOrderAction cancels a queued order found by ExchangeID+OrderSysID, or FrontID+SessionID+
 *    OrderRef when no OrderSysID is given; else OnErrRtnOrderAction.
 *  - ReqTransferFund: direction '0' moves funds from JZ into Tora, '1' back. ReqTransferCollateral:
 *    '6' adds the volume to the position, '7' takes it out of the available position.
 *  - Queries answer every kept record that matches the non-empty SecurityID/OrderSysID/TradeID
 *    filters, bIsLast on the last; where nothing is kept, one zeroed record with bIsLast. It keeps no
 *    ETF, IPO, fee, exchange, market, BU proxy or position transfer lists: those queries always get that.
 *  - OnRspError, OnErrRtnOrderInsert, OnRtnMarketStatus and the Rtn/ErrRtn callbacks of fund and
 *    position transfers are registered but never called.
 */
#include <stddef.h>
#include <stdio.h>
#include <string.h>
#include <time.h>

/* ---- mirrors of the C# structs (natural alignment = their Pack) ---- */
typedef struct { int ErrorID; char ErrorMsg[81]; } RspInfo;
typedef struct { char LoginTime[9], LogInAccount[21], LogInAccountType, SystemName[41];
  int FrontID, SessionID, MaxOrderRef, PrivateFlowCount, PublicFlowCount;
  char TradingDay[9], UserID[16], UserName[81], UserType, DepartmentID[11], InnerIPAddress[16], MacAddress[21]; } RspUserLogin;
typedef struct { char UserID[16]; } UserLogout;
typedef struct { char UserID[16], OldPassword[41], NewPassword[41]; } PasswordUpdate;
typedef struct { char InvestorID[13], SecurityID[31]; int OrderRef; char UserID[16], OrderPriceType, Direction,
  CombOffsetFlag[5], CombHedgeFlag[5]; double LimitPrice; int VolumeTotalOriginal; char TimeCondition, VolumeCondition;
  int MinVolume; char ForceCloseReason; int RequestID;
  char ExchangeID, ShareholderID[11], BusinessUnitID[17], MarketID, AccountID[13]; } InputOrder;
typedef struct { char InvestorID[13], SecurityID[31]; int OrderRef; char UserID[16], OrderPriceType, Direction,
  CombOffsetFlag[5], CombHedgeFlag[5]; double LimitPrice; int VolumeTotalOriginal; char TimeCondition, VolumeCondition;
  int MinVolume; char ForceCloseReason; int RequestID;
  char OrderLocalID[13], ExchangeID, MarketID, ShareholderID[11], ExchangeInstID[31], OrderSubmitStatus, TradingDay[9],
  OrderSysID[21], OrderStatus, OrderType; int VolumeTraded, VolumeTotal; char InsertDate[9], InsertTime[9], CancelTime[9];
  int FrontID, SessionID; char StatusMsg[81], BusinessUnitID[17], AccountID[13]; } Order;
typedef struct { char InvestorID[13]; int OrderActionRef, OrderRef, RequestID, FrontID, SessionID; char ExchangeID,
  OrderSysID[21], ActionFlag; double LimitPrice; int VolumeChange; char UserID[16], SecurityID[31]; } InputOrderAction;
typedef struct { char InvestorID[13]; int OrderActionRef, OrderRef, RequestID, FrontID, SessionID; char ExchangeID,
  OrderSysID[21], ActionFlag; double LimitPrice; int VolumeChange; char ActionDate[9], ActionTime[9], OrderLocalID[13],
  OrderActionStatus, UserID[16], StatusMsg[81], SecurityID[31]; } OrderAction;
typedef struct { char InvestorID[13], SecurityID[31], UserID[16], ExchangeID, TradeID[21], Direction, OrderSysID[21],
  MarketID, ShareholderID[11]; double Price; int Volume; char TradeDate[9], TradeTime[9], OrderLocalID[13],
  TradingDay[9], BusinessUnitID[17], AccountID[13]; int OrderRef, FrontID, SessionID; } Trade;
typedef struct { char AccountID[13], CurrencyID[4], ApplySerial[65], TransferDirection; double Amount;
  char DepartmentID[11]; } InputTransferFund;
typedef struct { char FundSerial[31], ApplySerial[65]; int FrontID, SessionID; char AccountID[13], CurrencyID[4],
  TransferDirection; double Amount; char TransferStatus, OperatorID[16], OperateDate[9], OperateTime[9],
  DepartmentID[11], StatusMsg[81]; } FundTransferDetail;
typedef struct { char AccountID[13]; double Available, WithdrawQuota; char CurrencyID[4]; double Deposit, Withdraw,
  FrozenCash, FrozenCommission, Commission, PreDeposit; char DepartmentID[11], AccountType, InvestorID[13]; } TradingAccount;
typedef struct { char DepartmentID[11], AccountID[13], CurrencyID[4]; } InquiryJZFund;
typedef struct { char DepartmentID[11], AccountID[13], CurrencyID[4]; double UsefulMoney, FetchLimit; } RspInquiryJZFund;
typedef struct { char InvestorID[13], ExchangeID, SecurityID[31], OrderSysID[21], TradingDay[9], Direction;
  double TotalFrozen, TotalFee; } OrderFundDetail;
typedef struct { char InvestorID[13], SecurityID[31], ExchangeID, OrderSysID[21]; } QryOrderFundDetail;
typedef struct { char InvestorID[13], ExchangeID, SecurityID[31], OrderSysID[21]; } QryOrder;
typedef struct { char InvestorID[13], ExchangeID, SecurityID[31], TradeID[21]; } QryTrade;
typedef struct { char InvestorID[13], ExchangeID, SecurityID[31]; } QryPosition;
typedef struct { char SecurityID[31], ExchangeID; } QrySecurity; /* also the head of TstpQryMarketDataField */
typedef struct { char SecurityID[31], SecurityName[41], ExchangeID, ExchangeInstID[31], ProductID, SecurityType, OrderUnit;
  int LimitBuyTradingUnit, LimitSellTradingUnit, MaxLimitOrderBuyVolume, MinLimitOrderBuyVolume;
  double PriceTick, UpperLimitPrice, LowerLimitPrice, PreClosePrice; char MarketID, OpenDate[9]; } Security;
typedef struct { char TradingDay[9], SecurityID[31], ExchangeID, SecurityName[41]; double PreClosePrice, OpenPrice;
  long long Volume; double Turnover, LastPrice, HighestPrice, LowestPrice, BidPrice1, AskPrice1;
  long long BidVolume1, AskVolume1; double UpperLimitPrice, LowerLimitPrice; char UpdateTime[9]; } MarketData;
typedef struct { char UserID[16], UserName[81], UserType, Status; int LoginLimit, PasswordFailLimit; } User;
typedef struct { char InvestorID[13], InvestorType, InvestorName[81], IdCardType, IdCardNo[51], OpenDate[9],
  Telephone[41], Mobile[21]; } Investor;
typedef struct { char InvestorID[13], ExchangeID, ShareholderID[11], ClientIDType, MarketID; } Shareholder;
typedef struct { char SecurityID[31], InvestorID[13], BusinessUnitID[17], ExchangeID, MarketID, ShareholderID[11],
  TradingDay[9]; int HistoryPos, HistoryPosFrozen, TodayBSPos, TodayBSFrozen, TodayPRPos, TodayPRFrozen;
  double TotalPosCost; int TodaySMPos, TodaySMPosFrozen, MarginBuyPos, ShortSellPos, PrePosition, AvailablePosition,
  CurrentPosition; } Position;
typedef struct { char InvestorID[13], BusinessUnitID[17], ExchangeID, ShareholderID[11], SecurityID[31],
  ApplySerial[65], CollateralDirection; int Volume; char MarketID, Operway; } InputTransferCollateral;

/* ---- callbacks: the C# delegates; bool bIsLast arrives as a 4-byte BOOL ---- */
typedef int (*CbVoid)(void);
typedef int (*CbInt)(int);
typedef int (*CbErr)(RspInfo *, int, int);
typedef int (*CbRsp)(void *, RspInfo *, int, int);
typedef int (*CbRtn)(void *);
typedef int (*CbErrRtn)(void *, RspInfo *);
#define REG(T, N) static T N; void Reg##N(T f) { N = f; }
REG(CbVoid, OnFrontConnected) REG(CbInt, OnFrontDisconnected) REG(CbErr, OnRspError)
REG(CbRsp, OnRspUserLogin) REG(CbRsp, OnRspUserLogout) REG(CbRsp, OnRspUserPasswordUpdate)
REG(CbRsp, OnRspOrderInsert) REG(CbErrRtn, OnErrRtnOrderInsert) REG(CbRtn, OnRtnOrder)
REG(CbRsp, OnRspOrderAction) REG(CbErrRtn, OnErrRtnOrderAction) REG(CbRtn, OnRtnTrade) REG(CbRtn, OnRtnMarketStatus)
REG(CbRsp, OnRspTransferFund) REG(CbRsp, OnRtnTransferFund) REG(CbErrRtn, OnErrRtnTransferFund)
REG(CbRtn, OnRtnTransferPosition) REG(CbRtn, OnErrRtnTransferPosition)
REG(CbRsp, OnRspQryETFFile) REG(CbRsp, OnRspQryBUProxy) REG(CbRsp, OnRspQryTradingAccount) REG(CbRsp, OnRspQryExchange)
REG(CbRsp, OnRspQryOrderAction) REG(CbRsp, OnRspQryUser) REG(CbRsp, OnRspQryInvestor)
REG(CbRsp, OnRspQryShareholderAccount) REG(CbRsp, OnRspQryPositionTransferDetail) REG(CbRsp, OnRspQryTradingFee)
REG(CbRsp, OnRspQryIPOInfo) REG(CbRsp, OnRspQryFundTransferDetail) REG(CbRsp, OnRspQryPosition)
REG(CbRsp, OnRspQrySecurity) REG(CbRsp, OnRspQryOrder) REG(CbRsp, OnRspQryIPOQuota)
REG(CbRsp, OnRspQryInvestorTradingFee) REG(CbRsp, OnRspQryTrade) REG(CbRsp, OnRspQryETFBasket)
REG(CbRsp, OnRspQryMarketData) REG(CbRsp, OnRspQryOrderFundDetail) REG(CbRsp, OnRspQryMarket)
REG(CbRsp, OnRspInquiryJZFund) REG(CbRsp, OnRspTransferCollateral)
#define CALL(f, ...) do { if (f) f(__VA_ARGS__); } while (0)

/* ---- what the front keeps ---- */
#define MAXN 256
static struct {
  int connected, logged, session, seq, has_investor, has_account;
  char user[16], password[41], department[11], day[9];
  Investor investor; TradingAccount account; double jz;
  Shareholder sh[16]; Security sec[MAXN]; MarketData md[MAXN]; Position pos[MAXN]; Order ord[MAXN];
  Trade trd[MAXN]; OrderAction act[MAXN]; FundTransferDetail fund[MAXN];
  int nsh, nsec, npos, nord, ntrd, nact, nfund;
} g;

static RspInfo ok;
static char zero[1024];           /* the record of an empty answer; larger than any record */
static void *sel[MAXN]; static int nsel;

#define CPY(d, s) cpy(d, sizeof(d), s)
#define EQ(f, v) (!(f)[0] || !strcmp(f, v))
#define ROOM(n) ((n) < MAXN)

static void cpy(char *d, size_t n, const char *s) {   /* bounded copy, NUL-terminated */
  size_t k = s ? strlen(s) : 0;
  if (k >= n) k = n - 1;
  if (k) memmove(d, s, k);
  d[k] = 0;
}
static RspInfo *err(int id, const char *msg) {
  static RspInfo e; e.ErrorID = id; CPY(e.ErrorMsg, msg); return &e;
}
static RspInfo *info(RspInfo *e) { memset(&ok, 0, sizeof ok); return e ? e : &ok; }
static void now(char *t) { time_t s = time(NULL); strftime(t, 9, "%H:%M:%S", localtime(&s)); }
static void *blank(void) { memset(zero, 0, sizeof zero); return zero; }

/* answers the selected records, bIsLast on the last; one zeroed record when none */
static void answer(CbRsp cb, int id, size_t size) {
  char buf[sizeof zero];
  if (!cb) return;
  if (!nsel) { cb(blank(), info(NULL), id, 1); return; }
  for (int i = 0; i < nsel; i++) { memcpy(buf, sel[i], size); cb(buf, info(NULL), id, i == nsel - 1); }
}
/* start of every request but login: -1 before Connect, the error answer before a login */
#define GATE(cb) if (!g.connected) return -1; \
  if (!g.logged) { CALL(cb, blank(), err(9, "not logged in"), id, 1); return 0; } nsel = 0;

static Security *find_sec(char ex, const char *id) {
  for (int i = 0; i < g.nsec; i++) if (g.sec[i].ExchangeID == ex && !strcmp(g.sec[i].SecurityID, id)) return &g.sec[i];
  return NULL;
}
static Position *find_pos(char ex, const char *id) {
  for (int i = 0; i < g.npos; i++) if (g.pos[i].ExchangeID == ex && !strcmp(g.pos[i].SecurityID, id)) return &g.pos[i];
  return NULL;
}
static Position *new_pos(char ex, const char *id, const char *sh, char market) {
  Position *p;
  if (!ROOM(g.npos)) return NULL;
  p = &g.pos[g.npos++]; memset(p, 0, sizeof *p);
  p->ExchangeID = ex; p->MarketID = market; CPY(p->SecurityID, id); CPY(p->ShareholderID, sh);
  CPY(p->InvestorID, g.investor.InvestorID); CPY(p->TradingDay, g.day);
  return p;
}

static void load(const char *flow) {
  char path[1024], line[512], k[16], a[100], b[100], c[100], ex, mk;
  double x, y; int v; FILE *f;
  if (!flow || !flow[0]) return;
  snprintf(path, sizeof path, "%s%sfront.txt", flow, flow[strlen(flow) - 1] == '/' ? "" : "/");
  if (!(f = fopen(path, "r"))) return;
  while (fgets(line, sizeof line, f)) {
    if (sscanf(line, "%15s", k) != 1 || k[0] == '#') continue;
    if (!strcmp(k, "investor") && sscanf(line, "%*s %12s %80s", a, b) == 2) {
      g.has_investor = 1; CPY(g.investor.InvestorID, a); CPY(g.investor.InvestorName, b);
      g.investor.InvestorType = '0'; CPY(g.account.InvestorID, a);
    } else if (!strcmp(k, "account") && sscanf(line, "%*s %12s %lf %lf", a, &x, &y) == 3) {
      g.has_account = 1; CPY(g.account.AccountID, a); CPY(g.account.CurrencyID, "CNY");
      g.account.Available = g.account.PreDeposit = x; g.account.AccountType = '1'; g.jz = y;
    } else if (!strcmp(k, "shareholder") && g.nsh < 16 && sscanf(line, "%*s %c %10s %c", &ex, a, &mk) == 3) {
      Shareholder *s = &g.sh[g.nsh++];
      s->ExchangeID = ex; s->MarketID = mk; CPY(s->ShareholderID, a);
    } else if (!strcmp(k, "security") && ROOM(g.nsec) && sscanf(line, "%*s %c %30s %40s %lf", &ex, a, b, &x) == 4) {
      Security *s = &g.sec[g.nsec]; MarketData *m = &g.md[g.nsec++];
      s->ExchangeID = m->ExchangeID = ex; CPY(s->SecurityID, a); CPY(s->ExchangeInstID, a); CPY(s->SecurityName, b);
      CPY(m->SecurityID, a); CPY(m->SecurityName, b); CPY(m->TradingDay, g.day);
      m->LastPrice = m->BidPrice1 = m->AskPrice1 = x;
    } else if (!strcmp(k, "position") && sscanf(line, "%*s %c %10s %30s %d %lf", &ex, a, c, &v, &x) == 5) {
      Position *p = new_pos(ex, c, a, 0);
      if (p) { p->HistoryPos = p->PrePosition = p->AvailablePosition = p->CurrentPosition = v; p->TotalPosCost = x; }
    }
  }
  fclose(f);
  for (int i = 0; i < g.nsh; i++) CPY(g.sh[i].InvestorID, g.investor.InvestorID);
  for (int i = 0; i < g.npos; i++) CPY(g.pos[i].InvestorID, g.investor.InvestorID);
}

/* ---- connection and session ---- */
const char *GetApiVersion(void) { return "ToraTraderApi stand-in 1.0"; }

void Connect(const char *addr, const char *flow) {
  time_t s = time(NULL);
  (void)addr;
  memset(&g, 0, sizeof g);
  strftime(g.day, sizeof g.day, "%Y%m%d", localtime(&s));
  load(flow);
  g.connected = 1;
  CALL(OnFrontConnected);
}

void DisConnect(void) {
  if (!g.connected) return;
  g.connected = g.logged = 0;
  CALL(OnFrontDisconnected, 0);
}

int ReqUserLogin(int id, const char *user, const char *password, const char *department) {
  RspUserLogin r; RspInfo *e = NULL;
  if (!g.connected) return -1;
  if (!user || !user[0]) e = err(1, "no user");
  else if (!g.user[0]) { CPY(g.user, user); CPY(g.password, password); CPY(g.department, department); }
  else if (strcmp(user, g.user) || strcmp(password ? password : "", g.password)) e = err(3, "wrong user or password");
  memset(&r, 0, sizeof r);
  if (!e) {
    g.logged = 1; g.session++;
    now(r.LoginTime); CPY(r.LogInAccount, g.user); r.LogInAccountType = '0'; CPY(r.SystemName, "Tora stand-in");
    r.FrontID = 1; r.SessionID = g.session; CPY(r.TradingDay, g.day); CPY(r.UserID, g.user); r.UserType = '2';
    CPY(r.DepartmentID, g.department);
    for (int i = 0; i < g.nord; i++) if (g.ord[i].OrderRef > r.MaxOrderRef) r.MaxOrderRef = g.ord[i].OrderRef;
  }
  CALL(OnRspUserLogin, &r, info(e), id, 1);
  return 0;
}

int ReqUserLogout(int id, const char *account) {
  UserLogout r;
  (void)account;
  GATE(OnRspUserLogout)
  g.logged = 0; memset(&r, 0, sizeof r); CPY(r.UserID, g.user);
  CALL(OnRspUserLogout, &r, info(NULL), id, 1);
  return 0;
}

int ReqUserPasswordUpdate(int id, PasswordUpdate *p) {
  RspInfo *e = NULL;
  GATE(OnRspUserPasswordUpdate)
  if (!EQ(p->UserID, g.user)) e = err(4, "unknown user");
  else if (strcmp(p->OldPassword, g.password)) e = err(5, "wrong old password");
  else CPY(g.password, p->NewPassword);
  CALL(OnRspUserPasswordUpdate, p, info(e), id, 1);
  return 0;
}

/* ---- orders ---- */
static void rtn_order(Order *o) { Order c = *o; CALL(OnRtnOrder, &c); }

int ReqOrderInsert(int id, InputOrder *in) {
  RspInfo *e = NULL; Security *s; MarketData *m = NULL; Position *p = NULL; Order *o; Trade *t;
  int buy = in->Direction == '0', vol = in->VolumeTotalOriginal, fill = 0; double px = 0, amt = 0;
  GATE(OnRspOrderInsert)
  if (!(s = find_sec(in->ExchangeID, in->SecurityID))) e = err(11, "unknown security");
  else if (in->Direction != '0' && in->Direction != '1') e = err(12, "unsupported direction");
  else if (vol <= 0) e = err(13, "invalid volume");
  else if (!ROOM(g.nord) || !ROOM(g.ntrd)) e = err(14, "too many orders");
  else {
    m = &g.md[s - g.sec];
    fill = in->OrderPriceType != '2' || (buy ? in->LimitPrice >= m->LastPrice : in->LimitPrice <= m->LastPrice);
    px = fill ? m->LastPrice : in->LimitPrice; amt = px * vol;
    if (buy && (!g.has_account || amt > g.account.Available)) e = err(15, "insufficient funds");
    if (!buy && (!(p = find_pos(in->ExchangeID, in->SecurityID)) || p->AvailablePosition < vol))
      e = err(16, "insufficient position");
  }
  CALL(OnRspOrderInsert, in, info(e), id, 1);
  if (e) return 0;

  o = &g.ord[g.nord++]; memset(o, 0, sizeof *o);
  memcpy(o, in, offsetof(InputOrder, RequestID) + sizeof(int));      /* the fields both begin with */
  o->ExchangeID = in->ExchangeID; o->MarketID = in->MarketID; CPY(o->ShareholderID, in->ShareholderID);
  CPY(o->BusinessUnitID, in->BusinessUnitID); CPY(o->AccountID, in->AccountID); CPY(o->ExchangeInstID, in->SecurityID);
  snprintf(o->OrderSysID, sizeof o->OrderSysID, "%d", 100000 + ++g.seq); CPY(o->OrderLocalID, o->OrderSysID);
  CPY(o->TradingDay, g.day); CPY(o->InsertDate, g.day); now(o->InsertTime);
  o->FrontID = 1; o->SessionID = g.session; o->OrderType = '0';
  o->OrderSubmitStatus = '3'; o->OrderStatus = '3'; o->VolumeTotal = vol; CPY(o->StatusMsg, "accepted");
  if (buy) { g.account.Available -= amt; g.account.FrozenCash += amt; }
  else { p->AvailablePosition -= vol; p->HistoryPosFrozen += vol; }
  rtn_order(o);
  if (!fill) return 0;

  t = &g.trd[g.ntrd++]; memset(t, 0, sizeof *t);
  CPY(t->InvestorID, o->InvestorID); CPY(t->SecurityID, o->SecurityID); CPY(t->UserID, o->UserID);
  t->ExchangeID = o->ExchangeID; t->Direction = o->Direction; t->MarketID = o->MarketID;
  snprintf(t->TradeID, sizeof t->TradeID, "%d", 100000 + ++g.seq); CPY(t->OrderSysID, o->OrderSysID);
  CPY(t->ShareholderID, o->ShareholderID); t->Price = px; t->Volume = vol; CPY(t->TradeDate, g.day);
  now(t->TradeTime); CPY(t->OrderLocalID, o->OrderLocalID); CPY(t->TradingDay, g.day);
  CPY(t->BusinessUnitID, o->BusinessUnitID); CPY(t->AccountID, o->AccountID);
  t->OrderRef = o->OrderRef; t->FrontID = o->FrontID; t->SessionID = o->SessionID;
  if (buy) {
    g.account.FrozenCash -= amt;
    if ((p = find_pos(o->ExchangeID, o->SecurityID)) || (p = new_pos(o->ExchangeID, o->SecurityID, o->ShareholderID, o->MarketID)))
      { p->TodayBSPos += vol; p->CurrentPosition += vol; p->TotalPosCost += amt; }
  } else {
    g.account.Available += amt;
    p->HistoryPosFrozen -= vol; p->HistoryPos -= vol; p->CurrentPosition -= vol; p->TotalPosCost -= amt;
  }
  m->Volume += vol; m->Turnover += amt;
  o->VolumeTraded = vol; o->VolumeTotal = 0; o->OrderStatus = '0'; CPY(o->StatusMsg, "all traded");
  { Trade c = *t; CALL(OnRtnTrade, &c); }
  rtn_order(o);
  return 0;
}

int ReqOrderAction(int id, InputOrderAction *in) {
  RspInfo *e = NULL; Order *o = NULL; OrderAction a;
  if (!g.connected) return -1;
  for (int i = 0; i < g.nord && !o; i++) {
    Order *q = &g.ord[i];
    if (in->OrderSysID[0] ? q->ExchangeID == in->ExchangeID && !strcmp(q->OrderSysID, in->OrderSysID)
        : q->OrderRef == in->OrderRef && q->FrontID == in->FrontID && q->SessionID == in->SessionID) o = q;
  }
  memset(&a, 0, sizeof a);
  memcpy(&a, in, offsetof(InputOrderAction, VolumeChange) + sizeof(int));
  CPY(a.ActionDate, g.day); now(a.ActionTime); CPY(a.UserID, in->UserID); CPY(a.SecurityID, in->SecurityID);
  if (!g.logged) e = err(9, "not logged in");
  else if (!o) e = err(21, "order not found");
  else if (o->OrderStatus != '3') e = err(22, "order not queued");
  if (o) { CPY(a.OrderSysID, o->OrderSysID); CPY(a.OrderLocalID, o->OrderLocalID); CPY(a.SecurityID, o->SecurityID); }
  a.OrderActionStatus = e ? 'c' : 'b'; CPY(a.StatusMsg, e ? e->ErrorMsg : "accepted");
  if (g.logged && ROOM(g.nact)) g.act[g.nact++] = a;
  if (e) { CALL(OnErrRtnOrderAction, &a, info(e)); return 0; }

  CALL(OnRspOrderAction, in, info(NULL), id, 1);
  if (o->Direction == '0') {
    double amt = o->LimitPrice * o->VolumeTotal;
    g.account.FrozenCash -= amt; g.account.Available += amt;
  } else {
    Position *p = find_pos(o->ExchangeID, o->SecurityID);
    p->AvailablePosition += o->VolumeTotal; p->HistoryPosFrozen -= o->VolumeTotal;
  }
  o->OrderStatus = '5'; o->OrderSubmitStatus = '1'; o->VolumeTotal = 0; now(o->CancelTime); CPY(o->StatusMsg, "cancelled");
  rtn_order(o);
  return 0;
}

/* ---- funds and collateral ---- */
int ReqTransferFund(int id, InputTransferFund *in) {
  RspInfo *e = NULL; char d = in->TransferDirection; double amt = in->Amount;
  GATE(OnRspTransferFund)
  if (!g.has_account || !EQ(in->AccountID, g.account.AccountID)) e = err(31, "unknown account");
  else if (d != '0' && d != '1') e = err(32, "unsupported direction");
  else if (amt <= 0) e = err(33, "invalid amount");
  else if (amt > (d == '0' ? g.jz : g.account.Available)) e = err(34, "insufficient funds");
  else if (d == '0') { g.jz -= amt; g.account.Available += amt; g.account.Deposit += amt; }
  else { g.jz += amt; g.account.Available -= amt; g.account.Withdraw += amt; }
  if (ROOM(g.nfund)) {
    FundTransferDetail *f = &g.fund[g.nfund++]; memset(f, 0, sizeof *f);
    snprintf(f->FundSerial, sizeof f->FundSerial, "%d", 100000 + ++g.seq); CPY(f->ApplySerial, in->ApplySerial);
    f->FrontID = 1; f->SessionID = g.session; CPY(f->AccountID, in->AccountID); CPY(f->CurrencyID, in->CurrencyID);
    f->TransferDirection = d; f->Amount = amt; f->TransferStatus = e ? '2' : '1'; CPY(f->OperatorID, g.user);
    CPY(f->OperateDate, g.day); now(f->OperateTime); CPY(f->DepartmentID, in->DepartmentID);
    CPY(f->StatusMsg, e ? e->ErrorMsg : "success");
  }
  CALL(OnRspTransferFund, in, info(e), id, 1);
  return 0;
}

int ReqTransferCollateral(int id, InputTransferCollateral *in) {
  RspInfo *e = NULL; Position *p = find_pos(in->ExchangeID, in->SecurityID); char d = in->CollateralDirection;
  GATE(OnRspTransferCollateral)
  if (!find_sec(in->ExchangeID, in->SecurityID)) e = err(11, "unknown security");
  else if (d != '6' && d != '7') e = err(32, "unsupported direction");
  else if (in->Volume <= 0) e = err(13, "invalid volume");
  else if (d == '7' && (!p || p->AvailablePosition < in->Volume)) e = err(16, "insufficient position");
  else if (!p && !(p = new_pos(in->ExchangeID, in->SecurityID, in->ShareholderID, in->MarketID))) e = err(14, "too many positions");
  if (!e) {
    int v = d == '6' ? in->Volume : -in->Volume;
    p->HistoryPos += v; p->AvailablePosition += v; p->CurrentPosition += v;
  }
  CALL(OnRspTransferCollateral, in, info(e), id, 1);
  return 0;
}

int ReqInquiryJZFund(int id, InquiryJZFund *q) {
  static RspInquiryJZFund r;
  GATE(OnRspInquiryJZFund)
  if (g.has_account && EQ(q->AccountID, g.account.AccountID)) {
    memset(&r, 0, sizeof r); CPY(r.DepartmentID, g.department); CPY(r.AccountID, g.account.AccountID);
    CPY(r.CurrencyID, g.account.CurrencyID); r.UsefulMoney = r.FetchLimit = g.jz; sel[nsel++] = &r;
  }
  answer(OnRspInquiryJZFund, id, sizeof r);
  return 0;
}

/* ---- queries ---- */
int ReqQryOrder(int id, QryOrder *q) {
  GATE(OnRspQryOrder)
  for (int i = 0; i < g.nord; i++)
    if (EQ(q->SecurityID, g.ord[i].SecurityID) && EQ(q->OrderSysID, g.ord[i].OrderSysID)) sel[nsel++] = &g.ord[i];
  answer(OnRspQryOrder, id, sizeof(Order));
  return 0;
}

int ReqQryTrade(int id, QryTrade *q) {
  GATE(OnRspQryTrade)
  for (int i = 0; i < g.ntrd; i++)
    if (EQ(q->SecurityID, g.trd[i].SecurityID) && EQ(q->TradeID, g.trd[i].TradeID)) sel[nsel++] = &g.trd[i];
  answer(OnRspQryTrade, id, sizeof(Trade));
  return 0;
}

int ReqQryPosition(int id, QryPosition *q) {
  GATE(OnRspQryPosition)
  for (int i = 0; i < g.npos; i++) if (EQ(q->SecurityID, g.pos[i].SecurityID)) sel[nsel++] = &g.pos[i];
  answer(OnRspQryPosition, id, sizeof(Position));
  return 0;
}

int ReqQrySecurity(int id, QrySecurity *q) {
  GATE(OnRspQrySecurity)
  for (int i = 0; i < g.nsec; i++) if (EQ(q->SecurityID, g.sec[i].SecurityID)) sel[nsel++] = &g.sec[i];
  answer(OnRspQrySecurity, id, sizeof(Security));
  return 0;
}

int ReqQryMarketData(int id, QrySecurity *q) {
  GATE(OnRspQryMarketData)
  for (int i = 0; i < g.nsec; i++) if (EQ(q->SecurityID, g.md[i].SecurityID)) sel[nsel++] = &g.md[i];
  answer(OnRspQryMarketData, id, sizeof(MarketData));
  return 0;
}

int ReqQryOrderFundDetail(int id, QryOrderFundDetail *q) {
  static OrderFundDetail r[MAXN];
  GATE(OnRspQryOrderFundDetail)
  for (int i = 0; i < g.nord; i++) {
    Order *o = &g.ord[i]; OrderFundDetail *f = &r[nsel];
    if (!EQ(q->SecurityID, o->SecurityID) || !EQ(q->OrderSysID, o->OrderSysID)) continue;
    memset(f, 0, sizeof *f); CPY(f->InvestorID, o->InvestorID); f->ExchangeID = o->ExchangeID; f->Direction = o->Direction;
    CPY(f->SecurityID, o->SecurityID); CPY(f->OrderSysID, o->OrderSysID); CPY(f->TradingDay, o->TradingDay);
    f->TotalFrozen = o->Direction == '0' ? o->LimitPrice * o->VolumeTotal : 0;
    sel[nsel++] = f;
  }
  answer(OnRspQryOrderFundDetail, id, sizeof(OrderFundDetail));
  return 0;
}

int ReqQryTradingAccount(int id, void *q) {
  (void)q;
  GATE(OnRspQryTradingAccount)
  if (g.has_account) { g.account.WithdrawQuota = g.account.Available; sel[nsel++] = &g.account; }
  answer(OnRspQryTradingAccount, id, sizeof(TradingAccount));
  return 0;
}

int ReqQryInvestor(int id, void *q) {
  (void)q;
  GATE(OnRspQryInvestor)
  if (g.has_investor) sel[nsel++] = &g.investor;
  answer(OnRspQryInvestor, id, sizeof(Investor));
  return 0;
}

int ReqQryUser(int id, void *q) {
  static User u;
  (void)q;
  GATE(OnRspQryUser)
  memset(&u, 0, sizeof u); CPY(u.UserID, g.user); u.UserType = '2'; u.Status = '1'; sel[nsel++] = &u;
  answer(OnRspQryUser, id, sizeof u);
  return 0;
}

int ReqQryShareholderAccount(int id, void *q) {
  (void)q;
  GATE(OnRspQryShareholderAccount)
  for (int i = 0; i < g.nsh; i++) sel[nsel++] = &g.sh[i];
  answer(OnRspQryShareholderAccount, id, sizeof(Shareholder));
  return 0;
}

int ReqQryOrderAction(int id, void *q) {
  (void)q;
  GATE(OnRspQryOrderAction)
  for (int i = 0; i < g.nact; i++) sel[nsel++] = &g.act[i];
  answer(OnRspQryOrderAction, id, sizeof(OrderAction));
  return 0;
}

int ReqQryFundTransferDetail(int id, void *q) {
  (void)q;
  GATE(OnRspQryFundTransferDetail)
  for (int i = 0; i < g.nfund; i++) sel[nsel++] = &g.fund[i];
  answer(OnRspQryFundTransferDetail, id, sizeof(FundTransferDetail));
  return 0;
}

/* kinds it keeps nothing of: the empty answer */
#define EMPTY(N) int Req##N(int id, void *q) { (void)q; GATE(OnRsp##N) answer(OnRsp##N, id, 0); return 0; }
EMPTY(QryETFFile) EMPTY(QryBUProxy) EMPTY(QryExchange) EMPTY(QryPositionTransferDetail) EMPTY(QryTradingFee)
EMPTY(QryIPOInfo) EMPTY(QryIPOQuota) EMPTY(QryInvestorTradingFee) EMPTY(QryETFBasket) EMPTY(QryMarket)
