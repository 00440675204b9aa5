/*
 * Holds an IP address together with the country and area text found for it, with a field-by-field
 * copy that also serves ICloneable.
 */
using System;

namespace X.CommLib.Net.Tools
{
    /// <summary>
    /// Ip地址对应的组织或者地理位置
    /// </summary>
    public class IpLocation : ICloneable
    {
        public IpLocation()
        {
            // All three strings start empty rather than null.
            Area = Country = IpAddress = string.Empty;
        }

        /// <summary>
        /// 地区,可能为空
        /// </summary>
        public string Country { get; set; }

        /// <summary>
        /// Country对应的具体信息,比如Country 野 ,Area可能对应 猫.也可能对应的是 北卡罗纳州
        /// </summary>
        public string Area { get; set; }

        public string IpAddress { get; set; }

        public IpLocation Copy()
        {
            // Strings are immutable, so copying the three references gives a fully independent
            // object.
            return new IpLocation
                       {
                           Country = Country,
                           Area = Area,
                           IpAddress = IpAddress
                       };
        }

        #region ICloneable Members

        public object Clone()
        {
            return Copy();
        }

        #endregion

        public override string ToString()
        {
            return string.Format("{0} # {1} # {2}", Area, Country, IpAddress);
        }
    }
}
