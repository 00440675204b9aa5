/*
 * Uses DotRas to dial, hang up and inspect Windows dial-up connections, and to read or create
 * phonebook entries. A RasDialBookType decides which phonebook files are searched: AllUser or
 * CurrentUser give one path, and any other value gives the current-user, all-users and third paths
 * that exist on disk. Entry lookups open each chosen phonebook in turn, copy its entries out and
 * close it, matching names with the Same extension called with true. Connect first locates the
 * phonebook that holds the named entry and only then dials, so a name missing from every searched
 * book fails before any dial attempt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using DotRas;
using X.CommLib.Office;

namespace X.CommLib.Net.RasManagement
{
    public class RasUtility
    {
        private static void Test()
        {
            var ip = GetRasConnectionIpAddress(FindActiveConnection("ADSL"));
        }

        private static void TestCreatePppRasEntry()
        {
            Connect("Test1", RasDialBookType.AllUser);
        }

        /// <summary>
        /// 通过指定的拨号参数来连接
        /// </summary>
        /// <param name="rasName">connectName</param>
        /// <param name="bookType">拨号权限</param>
        public static void Connect(string rasName, RasDialBookType bookType = RasDialBookType.Auto)
        {
            // Null user name and password leave the dialer relying on whatever credentials are
            // stored for the entry.
            Connect(rasName, null, null, bookType);
        }

        /// <summary>
        /// 连接
        /// </summary>
        public static void Connect(string rasName, string userName, string password, RasDialBookType bookType = RasDialBookType.Auto)
        {
            // Null, empty or whitespace names are rejected before any phonebook is opened.
            if (string.IsNullOrWhiteSpace(rasName))
            {
                throw new ArgumentException("没有指定拨号名称", "rasName");
            }
            //寻找拨号条目所在路径
            string bookPath = FindPhoneBookPathFromRasEntryName(rasName, bookType);
            // A null or empty path means no searched phonebook holds the entry. This is reported
            // as FileNotFoundException carrying the entry name.
            if (string.IsNullOrEmpty(bookPath))
            {
                throw new FileNotFoundException(string.Format("没有找到名为 '{0}'的拨号连接", rasName), rasName);
            }
            //拨号参数信息
            using (var dialer = new RasDialer())
            {
                dialer.EntryName = rasName;
                dialer.PhoneBookPath = bookPath;
                // Stored credentials are allowed and the connected and reconnect UI are turned
                // off, so dialing runs without prompting the user.
                dialer.AllowUseStoredCredentials = true;
                dialer.Options.DisableConnectedUI = true;
                dialer.Options.DisableReconnectUI = true;
                // Credentials are replaced only when both the user name and the password are
                // non-empty. Supplying just one of them falls back to the stored credentials.
                if (!string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(password))
                {
                    dialer.Credentials = new NetworkCredential(userName, password);
                }
                // Dial is the synchronous DotRas call; the using block disposes the dialer once it
                // returns or throws.
                dialer.Dial();
            }
        }

        public static RasEntry CreatePppRasEntry(string rasName, string userName, string password, RasDialBookType bookType)
        {
            // The entry goes into the first existing phonebook for the given type, or into the
            // current user's phonebook path when none exists yet.
            string rasPhoneBook = GetFirstRasPhoneBookPath(bookType);
            return CreatePppRasEntry(rasName, userName, password, rasPhoneBook);
        }

        public static RasEntry CreatePppRasEntry(string rasName, string userName, string password, string bookPath)
        {
            // Only PPPoE devices qualify; with none present the method throws before any phonebook
            // is opened.
            var devices = GetDevicesByType(RasDeviceType.PPPoE);
            if (devices.Length == 0)
            {
                throw new NotSupportedException("无法获取pppoe设备");
            }
            // When several PPPoE devices exist, the first one returned by the device query is
            // used.
            var device = devices[0];
            var rasEntry = RasEntry.CreateBroadbandEntry(rasName, device);
            // The entry is added to the open book and its credentials are set before the book is
            // disposed at the end of the block. The same entry object is then returned.
            using (var book = OpenRasPhoneBook(bookPath))
            {
                //添加RasEntry到RasPhoneBook
                book.Entries.Add(rasEntry);
                //设置拨号账户名称和密码
                rasEntry.UpdateCredentials(new NetworkCredential(userName, password), true);
            }
            return rasEntry;
        }

        /// <summary>
        /// 取消Ras连接
        /// </summary>
        /// <param name="rasName">ras名称</param>
        public static void Disconnect(string rasName)
        {
            // A name with no active connection is a silent no-op rather than an error.
            var connections = FindActiveConnection(rasName);
            if (connections == null)
            {
                return;
            }
            Disconnect(new[] {connections});
        }

        /// <summary>
        /// Ras连接
        /// </summary>
        /// <param name="connections">要断开的连接</param>
        public static void Disconnect(params RasConnection[] connections)
        {
            foreach (var connection in connections)
            {
                // Connections are hung up one after another, so an exception from one leaves the
                // later ones connected. An empty array does nothing.
                connection.HangUp(300, true);
            }
        }

        /// <summary>
        /// 断开所有的连接
        /// </summary>
        public static void Disconnects()
        {
            // Hangs up every active connection regardless of device type or state.
            Disconnect(FindActiveConnections());
        }

        /// <summary>
        /// 查找所有拨号连接
        /// </summary>
        /// <returns></returns>
        public static RasConnection[] FindActionPppoeConnections()
        {
            // Filters active connections by device type only; the connection state is not checked
            // here, which is what FindConnectedPppoeConnections adds.
            return RasConnection.GetActiveConnections().Where(rasConnection => rasConnection.Device.DeviceType == RasDeviceType.PPPoE).ToArray();
        }

        /// <summary>
        /// 查找已经连接的连接实例
        /// </summary>
        /// <param name="rasName">拨号连接名称</param>
        /// <returns>已经连接的拨号连接</returns>
        public static RasConnection FindActiveConnection(string rasName)
        {
            // Returns the first active connection whose entry name matches, or null when none
            // does, since Array.Find yields the default for a reference type.
            return Array.Find(FindActiveConnections(), connection => connection.EntryName.Same(rasName, true));
        }

        /// <summary>
        /// 查找所有已经连接的实例
        /// </summary>
        /// <returns></returns>
        public static RasConnection[] FindActiveConnections()
        {
            var connections = new List<RasConnection>(RasConnection.GetActiveConnections());
            return connections.ToArray();
        }

        /// <summary>
        /// 查找已经连接的Pppoe连接
        /// </summary>
        /// <returns></returns>
        public static RasConnection[] FindConnectedPppoeConnections()
        {
            // Each PPPoE connection is queried for its current status, and only those whose state
            // is Connected are kept.
            return FindActionPppoeConnections().Where(connection => connection.GetConnectionStatus().ConnectionState == RasConnectionState.Connected).ToArray();
        }

        /// <summary>
        /// 从RasEntryName寻找所在配置文件路径
        /// </summary>
        /// <param name="rasName"></param>
        /// <param name="bookType"></param>
        /// <returns></returns>
        private static string FindPhoneBookPathFromRasEntryName(string rasName, RasDialBookType bookType)
        {
            // Phonebooks are checked in the order GetRasPhoneBookPaths returns them. With Auto, an
            // entry in the current user's book wins over one of the same name in the all-users
            // book.
            var bookPaths = GetRasPhoneBookPaths(bookType);
            foreach (var bookPath in bookPaths)
            {
                // The whole entry list of each book is loaded just to test the name, so every
                // lookup reopens the phonebook files.
                var entries = GetRasEntries(bookPath);
                var index = Array.FindIndex(entries, rasEntry => rasEntry.Name.Same(rasName, true));
                if (index != -1)
                {
                    return bookPath;
                }
            }
            return null;
        }

        /// <summary>
        /// 查找名为特定的RasEntry
        /// </summary>
        /// <param name="rasName"></param>
        /// <returns></returns>
        public static RasEntry FindFirstRasEntry(string rasName, RasDialBookType bookType = RasDialBookType.Auto)
        {
            // Entries from all searched books arrive in book order; the first match is returned,
            // or null when there is none.
            var entries = FindRasEntries(rasName, bookType);
            if (entries.Length == 0)
            {
                return null;
            }
            return entries[0];
        }

        /// <summary>
        /// 查找 rasEntry
        /// </summary>
        /// <param name="rasName"></param>
        /// <param name="bookType"></param>
        /// <returns></returns>
        private static RasEntry[] FindRasEntries(string rasName, RasDialBookType bookType = RasDialBookType.Auto)
        {
            return Array.FindAll(GetRasEntries(bookType), rasEntry => rasEntry.Name.Same(rasName, true));
        }

        /// <summary>
        /// 获取所有的RasEntry集合
        /// </summary>
        /// <returns></returns>
        public static string[] GeRasEntrsName(RasDialBookType bookType = RasDialBookType.Auto)
        {
            // Names come back in phonebook order and can repeat when the same name exists in more
            // than one book.
            return Array.ConvertAll(GetRasEntries(bookType), rasEntry => rasEntry.Name);
        }

        /// <summary>
        /// 获取当前激活连接的IP地址
        /// </summary>
        /// <returns></returns>
        public static string[] GetActiveConnectionsIpAddress()
        {
            var connections = FindActiveConnections();
            // Gives one string per active connection; an element is null when that connection has
            // no IP projection.
            return Array.ConvertAll(connections, GetRasConnectionIpAddress);
        }

        /// <summary>
        /// 获取所有的Pppoe的REntry集合
        /// </summary>
        /// <returns></returns>
        public static string[] GetPppoeRasEntrsName(RasDialBookType bookType = RasDialBookType.Auto)
        {
            // Keeps only entries whose framing protocol is PPP, then projects them to their names
            // in phonebook order.
            return Array.ConvertAll(Array.FindAll(GetRasEntries(bookType), rasEntry => rasEntry.FramingProtocol == RasFramingProtocol.Ppp),
                                    rasEntry => rasEntry.Name);
        }

        private static RasDevice[] GetDevicesByType(RasDeviceType deviceType)
        {
            // Queries all RAS devices and keeps those of the requested type, preserving the order
            // of the query.
            return RasDevice.GetDevices().Where(device => device.DeviceType == deviceType).ToArray();
        }

        /// <summary>
        /// 获取第一个配置文件路径
        /// </summary>
        /// <returns></returns>
        private static string GetFirstRasPhoneBookPath(RasDialBookType bookType)
        {
            var pathes = GetRasPhoneBookPaths(bookType);
            if (pathes.Length == 0)
            {
                // No phonebook file exists yet: the current user's one is created when it is opened.
                return RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.User);
            }
            // Otherwise the first path in search order is used; with Auto that is the current
            // user's book when its file exists.
            return pathes[0];
        }

        /// <summary>
        /// 获取指定拨号权限下的所有RasEntry
        /// </summary>
        /// <param name="bookType"></param>
        /// <returns></returns>
        private static RasEntry[] GetRasEntries(RasDialBookType bookType = RasDialBookType.Auto)
        {
            return GetRasEntries(GetRasPhoneBookPaths(bookType));
        }

        /// <summary>
        /// 获取配置文件中的所有RasEntry
        /// </summary>
        /// <param name="bookPaths">拨号配置文件路径</param>
        /// <returns></returns>
        private static RasEntry[] GetRasEntries(params string[] bookPaths)
        {
            var entries = new List<RasEntry>();
            foreach (var bookPath in bookPaths)
            {
                // Each book is disposed at the end of its iteration, after its entries have been
                // copied into the result list. A path that fails to open throws and ends the whole
                // collection.
                using (var book = OpenRasPhoneBook(bookPath))
                {
                    var bookEntries = book.Entries.ToArray();
                    entries.AddRange(bookEntries);
                }
            }
            return entries.ToArray();
        }

        /// <summary>
        /// 获取IP地址
        /// </summary>
        /// <param name="connections"></param>
        /// <returns></returns>
        public static string GetRasConnectionIpAddress(RasConnection[] connections)
        {
            var ipAddress = connections.Select(connection => GetRasConnectionIpAddress(connection));
            return string.Join(";", ipAddress);
        }

        /// <summary>
        /// 获取IP地址
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static string GetRasConnectionIpAddress(RasConnection connection)
        {
            // The IP projection is cast with as, so any result that is not RasIPInfo yields null
            // rather than an exception.
            var ipInfo = connection.GetProjectionInfo(RasProjectionType.IP) as RasIPInfo;
            if (ipInfo != null)
            {
                return ipInfo.IPAddress.ToString();
            }
            return null;
        }

        /// <summary>
        /// 获取所有的RasPhoneBookPath
        /// </summary>
        /// <returns></returns>
        public static string[] GetRasPhoneBookPaths(RasDialBookType bookType)
        {
            string currentUserPhoneBook = RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.User);
            string allUserPhoneBook = RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.AllUsers);
            // This third path comes from an enum value outside User and AllUsers and is used only
            // by the default branch.
            string oldPhonebookPath = RasPhoneBook.GetPhoneBookPath((RasPhoneBookType) (-1));
            // AllUser and CurrentUser return their single path without checking that the file
            // exists. Any other value keeps only non-empty paths whose file exists, in the order
            // current user, all users, third path.
            switch (bookType)
            {
                case RasDialBookType.AllUser:
                    return new[] {allUserPhoneBook};
                case RasDialBookType.CurrentUser:
                    return new[] {currentUserPhoneBook};
                default:
                    return Array.FindAll(new[] {currentUserPhoneBook, allUserPhoneBook, oldPhonebookPath},
                                         path => !string.IsNullOrEmpty(path) && File.Exists(path));
            }
        }

        /// <summary>
        /// 是否拨号连接
        /// </summary>
        /// <returns></returns>
        public static bool IsConnected()
        {
            // True when any RAS connection is active, whatever its device type or state.
            return FindActiveConnections().Length != 0;
        }

        /// <summary>
        /// 打开RasPhoneBook
        /// </summary>
        /// <param name="phonePath">拨号配置文件路径</param>
        /// <returns></returns>
        public static RasPhoneBook OpenRasPhoneBook(string phonePath)
        {
            // If Open throws, the phonebook object is disposed before the exception is rethrown.
            // On success the caller owns the returned book and must dispose it.
            var bk = new RasPhoneBook();
            try
            {
                bk.Open(phonePath);
                return bk;
            }
            catch
            {
                bk.Dispose();
                throw;
            }
        }

        public static bool RasEntryExist(string rasName, RasDialBookType bookType)
        {
            // Uses the same name matching and search order as FindFirstRasEntry.
            return FindFirstRasEntry(rasName, bookType) != null;
        }
    }
}
