/*
 * Renders Razor templates found in the application's Templates folder into strings using
 * RazorEngine. Templates inherit TemplateBaseExtensions, which gives them a Round helper driven by
 * the static RoundCount that all instances share. Layouts are loaded by name through the private
 * resolver.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using RazorEngine.Configuration;
using RazorEngine.Templating;


namespace dcch30_gost5_5_2007
{
    public abstract class TemplateBaseExtensions<T> : TemplateBase<T>
    {
        public double Round(double value)
        {
            // Any RoundCount below 2, including the default of 0, falls back to 3 significant
            // digits.
            var digits = RazorReport.RoundCount < 2 ? 3 : RazorReport.RoundCount;

            if (value == 0) return 0;

            // For 1234.5 with 3 digits, delta is -1 and the result is 1230; for 0.01234, delta is
            // 4 and the result is 0.0123. A negative value is scaled by its magnitude.
            var delta = digits - (int)Math.Log10(Math.Abs(value)) - 1;
            // The cast truncates toward zero, so log10(0.01234) = -1.9 becomes -1. Without this
            // increment delta would be 3, and the result would be 0.012 instead of 0.0123.
            if (Math.Abs(value) < 1) delta++;
            return Math.Round(value * (Math.Pow(10, delta)))/(Math.Pow(10, delta));
        }
    }

    public class RazorReport
    {
        private readonly ITemplateService _templateService;

        public static int RoundCount { get; set; }

        public RazorReport()
        {
            // Every template compiles with these namespaces already imported, and with
            // TemplateBaseExtensions as its base type.
            var config = new TemplateServiceConfiguration
            {
                Resolver = new TemplateResolver(),
                BaseTemplateType = typeof(TemplateBaseExtensions<>),
                Namespaces = new HashSet<string> { "dcch30_gost5_5_2007.Calc", "dcch30_gost5_5_2007.Code", "System.Collections.Generic", "System.Linq", "System" }
            };
            _templateService = new TemplateService(config);
        }

        public void RegisterLayout(string name)
        {
            // Any cached copy under this name is dropped first, so that Resolve reads the layout
            // file again through TemplateResolver.
            if (_templateService.HasTemplate(name))
                _templateService.RemoveTemplate(name);

            _templateService.Resolve(name, null);
        }

        public string Parse<T>(string name, T model, string cacheName, DynamicViewBag viewBag = null)
        {
            var text = string.Empty;
            // If the template file is missing, Parse returns an empty string and raises no error.
            var path = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "Templates", name + ".cshtml");
            if (File.Exists(path))
            {
                // The file is read with File.ReadAllText's default encoding detection, unlike the
                // resolver, which reads with Encoding.Default. cacheName is the key under which
                // the compiled template is cached.
                text = _templateService.Parse<T>(File.ReadAllText(path), model, viewBag, cacheName);
            }
            return text;
        }

        private class TemplateResolver : ITemplateResolver
        {
            public string Resolve(string name)
            {
                if (name == null) throw new ArgumentNullException("name");
                var path = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "Templates", name + ".cshtml");
                
                // A missing layout file makes ReadAllText throw, so the error reaches whoever is
                // resolving the layout.
                return File.ReadAllText(path, Encoding.Default);
            }
        }
    }
}
