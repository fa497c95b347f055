// Stand-in for the mshtml COM interop assembly (Microsoft.mshtml), which no registry serves.
// Written from the project's callers: BrowserBehavior only calls IHTMLDocument2.execCommand.
namespace mshtml
{
    public interface IHTMLDocument2
    {
        bool execCommand(string cmdID, bool showUI, object value);
    }
}
