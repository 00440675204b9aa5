/*
 * Defines a cache kind and a flags set of phonebook locations.
 */
using System;
using System.ComponentModel;

namespace X.CommLib.Net.RasManagement
{
    public enum DEL_CACHE_TYPE
    {
        File, Cookie
    }

    [Flags()]
    public enum RasDialBookType
    {
        [Description("自动")]
        Auto = 0,
        [Description("所有用户路径")]
        AllUser = 1,
        [Description("当前用户路径")]
        CurrentUser = 2,
        [Description("所有")]
        All = AllUser | CurrentUser
    }
}
