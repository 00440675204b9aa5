/*
 * Lets logging sources be subscribed to through one shared event.
 */
using X.CommLib.Threader;

namespace X.CommLib.Logs
{
    /// <summary>
    /// 可以发出日志消息的对象
    /// </summary>
    public interface IWorkLoggingInterface
    {
        event LoggingEventHandler OnLogginEvent;
    }
}
