/*
 * Records how an update check was started; silent runs use Auto.
 */
namespace X.CommLib.Net.AutoUpdate
{
    /// <summary>
    /// 检查更新的方式
    /// </summary>
    public enum CheckType
    {
        Auto,
        Manu
    }
}
