namespace Quant.Common
{
    /// <summary>
    /// 代理服务器类型（取值同行情接口的代理类型：0 无、1 SOCKS5、2 HTTP）
    /// </summary>
    public enum ProxyType
    {
        None = 0,
        Socks5 = 1,
        Http = 2
    }
}
