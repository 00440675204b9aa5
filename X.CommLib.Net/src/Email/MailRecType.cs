/*
 * Selects the mail-receiving protocol, either POP3 or IMAP.
 */
namespace X.CommLib.Net.Email
{
    /// <summary>
    /// 收取邮件的协议类型
    /// </summary>
    public enum MailRecType
    {
        Pop3,
        Imap
    }
}
