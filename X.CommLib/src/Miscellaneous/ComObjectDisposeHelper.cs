/*
 * Releases COM objects through Marshal: one method releases fully and then forces a collection,
 * the other drops a single reference.
 */
using System;
using System.Runtime.InteropServices;

namespace X.CommLib.Miscellaneous
{
    /// <summary>
    /// COM 组件对象释放
    /// </summary>
    public class ComObjectDisposeHelper
    {
        /// <summary>
        /// 释放COM对象
        /// </summary>
        /// <param name="obj">对象实例</param>
        public static void DisposeObject(object obj)
        {
            if (obj == null)
            {
                return;
            }

            // FinalReleaseComObject sets the wrapper's reference count to zero; the collection and
            // the wait for finalizers then run before the method returns.
            Marshal.FinalReleaseComObject(obj);
            obj = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// 方便在using中释放非托管对象
        /// </summary>
        /// <param name="obj">对象实例</param>
        public static void ReleaseObject(object obj)
        {
            if (obj == null)
            {
                return;
            }

            try
            {
                // ReleaseComObject drops only one reference, so other holders of the same wrapper
                // keep it alive.
                Marshal.ReleaseComObject(obj);
            }
            finally
            {
                obj = null;
            }
        }
    }
}
