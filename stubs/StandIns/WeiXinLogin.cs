// Stand-in for the WeiXinLogin sign-in service, NOT the real library. Nothing here signs in
// anywhere: Active answers as signed in, so the calling program's own code runs.
using System.Windows.Forms;

namespace WeiXinLogin
{
    public class LoginForm
    {
        /// <summary>Signs the product in; the stand-in always answers true (signed in).</summary>
        /// <param name="productCode">The product's code at the sign-in service.</param>
        /// <param name="productName">The product's name shown to the user.</param>
        /// <param name="owner">The window that owns the sign-in dialog.</param>
        public static bool Active(string productCode, string productName, IWin32Window owner)
        {
            return true;
        }
    }
}
