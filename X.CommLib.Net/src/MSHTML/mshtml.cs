/*
 * Declares only the MSHTML COM members this library uses. Each interface carries ComImport, its
 * interface Guid and TypeIdentifier, so the runtime can treat it as equivalent to other
 * declarations of the same COM interface. DispId attributes bind each member to its dispatch id,
 * and MarshalAs settings fix how strings (BSTR) and objects (interface pointers) cross the COM
 * boundary. The script element sits in the MSHTML namespace and the document interfaces in mshtml,
 * and IIeWebControl refers to the latter.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MSHTML
{
    [ComImport, Guid("3050F28B-98B5-11CF-BB82-00AA00BDCE0B"), TypeIdentifier]
    public interface IHTMLScriptElement
    {
        /// <summary>
        /// Script source text, readable and writable as a BSTR under the same dispatch id for both
        /// accessors.
        /// </summary>
        [DispId(1006)]
        string text { [DispId(1006), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1006), MethodImpl(MethodImplOptions.InternalCall)][param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }
}

namespace mshtml
{
    [ComImport, Guid("332C4425-26CB-11D0-B483-00C04FD90119"), TypeIdentifier]
    public interface IHTMLDocument2 : IHTMLDocument
    {
        /// <summary>
        /// Read-only; returns the body element as an interface pointer.
        /// </summary>
        [DispId(1004)]
        IHTMLElement body { [DispId(1004), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Exposed with both a setter and a getter, each marshaled as a BSTR.
        /// </summary>
        [DispId(1025)]
        string url { [DispId(1025), MethodImpl(MethodImplOptions.InternalCall)][param: In, MarshalAs(UnmanagedType.BStr)] set; [DispId(1025), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(1030)]
        string cookie { [DispId(1030), MethodImpl(MethodImplOptions.InternalCall)][param: In, MarshalAs(UnmanagedType.BStr)] set; [DispId(1030), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(1032)]
        string charset { [DispId(1032), MethodImpl(MethodImplOptions.InternalCall)][param: In, MarshalAs(UnmanagedType.BStr)] set; [DispId(1032), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// Takes two integer coordinates and returns the element at that point as an interface
        /// pointer.
        /// </summary>
        [DispId(1068), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)]
        IHTMLElement elementFromPoint([In] int x, [In] int y);
    }

    [ComImport, Guid("3050F485-98B5-11CF-BB82-00AA00BDCE0B"), TypeIdentifier]
    public interface IHTMLDocument3
    {
        /// <summary>
        /// The document's root element, read-only.
        /// </summary>
        [DispId(1075)]
        IHTMLElement documentElement { [DispId(1075), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Each lookup takes its key as a BSTR; the name and tag lookups return a collection, while
        /// getElementById returns one element.
        /// </summary>
        [DispId(1086), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)]
        IHTMLElementCollection getElementsByName([In, MarshalAs(UnmanagedType.BStr)] string v);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1088)][return: MarshalAs(UnmanagedType.Interface)]
        IHTMLElement getElementById([In, MarshalAs(UnmanagedType.BStr)] string v);
        [DispId(1087), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)]
        IHTMLElementCollection getElementsByTagName([In, MarshalAs(UnmanagedType.BStr)] string v);
    }
}
