// Stand-in for the mshtml COM interop assembly (Microsoft.mshtml), which no registry serves.
// Written from the project's callers: BrowserBehavior only calls IHTMLDocument2.execCommand.
// The interface is declared as the system's COM interface itself (IHTMLDocument2's published IID),
// dispatch-only: the document WPF's WebBrowser hands out casts to it, and execCommand goes to the
// system's MSHTML through IDispatch by its name, so no other member, vtable order or DISPID is
// needed (Windows only).
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport]
    [Guid("332C4425-26CB-11D0-B483-00C04FD90119")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLDocument2
    {
        bool execCommand(string cmdID, bool showUI, object value);
    }
}
