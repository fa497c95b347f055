/*
 * Attached properties that let XAML drive a WPF WebBrowser through values: setting Html renders
 * that string as the page, and setting NeedPrint to true runs the print command on the loaded
 * document. Both act only in their change callbacks, so nothing happens unless the value actually
 * changes. Owners that are not a WebBrowser are ignored.
 */
using mshtml;
using System.Windows;
using System.Windows.Controls;

namespace dcch30_gost5_5_2007
{
    public class BrowserBehavior
    {
        public static readonly DependencyProperty HtmlProperty = DependencyProperty.RegisterAttached("Html",
            typeof(string), typeof(BrowserBehavior), new FrameworkPropertyMetadata(OnHtmlChanged));
        
        [AttachedPropertyBrowsableForType(typeof(WebBrowser))]
        public static string GetHtml(WebBrowser d)
        {
            return (string)d.GetValue(HtmlProperty);
        }
        
        public static void SetHtml(WebBrowser d, string value)
        {
            d.SetValue(HtmlProperty, value);
        }
        
        static void OnHtmlChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            var webBrowser = dependencyObject as WebBrowser;
            // Assigning the same string again raises no change, so the page is not reloaded.
            if (webBrowser != null)
                webBrowser.NavigateToString(e.NewValue as string);
        }


        /// <summary>
        /// This is "state" property. Set it to true to force printing of WebBrowser content.
        /// </summary>
        public static readonly DependencyProperty NeedPrintProperty = DependencyProperty.RegisterAttached(
        "NeedPrint",
        typeof(bool),
        typeof(BrowserBehavior),
        new FrameworkPropertyMetadata(OnNeedPrintChanged));
        
        [AttachedPropertyBrowsableForType(typeof(WebBrowser))]
        public static bool GetNeedPrint(WebBrowser d)
        {
            return (bool)d.GetValue(NeedPrintProperty);
        }
        
        public static void SetNeedPrint(WebBrowser d, bool value)
        {
            d.SetValue(NeedPrintProperty, value);
        }
        
        static void OnNeedPrintChanged(DependencyObject dependencyObject,
        DependencyPropertyChangedEventArgs e)
        {
            var webBrowser = dependencyObject as WebBrowser;
            // Only a change to true prints; setting false does nothing, and printing a second time
            // needs the property to go back to false first, since setting true again raises no
            // change.
            if (webBrowser != null && (bool)e.NewValue)
            {
                // If Document is not an IHTMLDocument2, for example when it is null, the request
                // is dropped without printing; execCommand with showUI true opens the print dialog
                // rather than printing directly.
                IHTMLDocument2 doc = webBrowser.Document as IHTMLDocument2;
                if (doc != null)
                    doc.execCommand("Print", true, null);
            }
        }
    }
}
