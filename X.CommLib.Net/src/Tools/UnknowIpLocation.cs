namespace X.CommLib.Net.Tools
{
    /// <summary>
    /// 无法识别的IP
    /// </summary>
    internal class UnknowIpLocation : IpLocation
    {
    }
}
