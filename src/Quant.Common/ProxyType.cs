namespace Quant.Common
{
    /// <summary>
    /// 代理服务器类型
    /// </summary>
    public enum ProxyType
    {
        None = 0,
        Socks4 = 1,
        Socks5 = 2,
        Http = 3
    }
}
