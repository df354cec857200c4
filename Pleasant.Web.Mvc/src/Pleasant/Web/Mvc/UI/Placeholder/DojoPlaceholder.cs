using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Text.RegularExpressions;
using System.IO;
using Pleasant.Extensions;

namespace Pleasant.Web.Mvc.UI.Placeholder
{
    public class DojoPlaceholder : IPlaceholder, IHtmlString
    {
        /// <summary>
        /// Used as the key when the placeholder is stored or looked up per request.
        /// </summary>
        public static readonly string Key = typeof(DojoPlaceholder).AssemblyQualifiedName;

        public IList<string> Modules { get; protected set; }
        public Dictionary<string, string> ModulePaths { get; protected set; }
        public Dictionary<string, string> DojoConfig { get; protected set; }
        public IList<string> OnLoadActions { get; protected set; }
        public IList<string> StylesheetModules { get; protected set; }
        public string LocalPath { get; protected set; }
        public bool IsEnabled { get; protected set; }
        public bool DoRegisterBodyClass { get; protected set; }
        public ViewContext ViewContext { get; protected set; }
        
        public DojoPlaceholder(ViewContext viewContext)
        {
            Modules = new List<string>();
            ModulePaths = new Dictionary<string, string>();
            DojoConfig = new Dictionary<string, string>();
            OnLoadActions = new List<string>();
            StylesheetModules = new List<string>();

            ViewContext = viewContext;
        }

        /// <summary>
        /// Call the callback when dojo readys, after all modules are loaded.
        /// </summary>
        public DojoPlaceholder AddOnLoad(string callback)
        {
            OnLoadActions.Add(callback);
            return this;
        }

        public DojoPlaceholder SetDojoConfigOption(Dictionary<string, string> options)
        {
            options.ForEach(pair => SetDojoConfigOption(pair.Key, pair.Value));
            return this;
        }

        public DojoPlaceholder SetDojoConfigOption(string option, string value)
        {
            // Keys are trimmed so " a" and "a" name the same option; a later value replaces an
            // earlier one.
            DojoConfig[option.Trim()] = value;
            return this;
        }

        public DojoPlaceholder SetLocalPath(string path)
        {
            LocalPath = path;
            return this;
        }

        public DojoPlaceholder Enable(bool enable = true)
        {
            IsEnabled = enable;
            return this;
        }

        /// <summary>
        /// Sets the module path, i.e. dojox => /scripts/vendor/dojox
        /// </summary>
        /// <param name="path">If the path starts with a '/', it is assumed to be an absolute</param>
        public DojoPlaceholder RegisterModulePath(string module, string path)
        {
            module = module.Trim();
            // The first registration for a module wins; later paths for the same name are ignored.
            if(!ModulePaths.ContainsKey(module))
            {
                ModulePaths[module] = path;
            }
            return this;
        }

        /// <summary>
        /// Requires the modules with dojo.require on the page
        /// </summary>
        public DojoPlaceholder RequireModule(IList<string> modules)
        {
            modules.ForEach(m => RequireModule(m));
            return this;
        }

        /// <summary>
        /// Requires the module with dojo.require on the page
        /// </summary>
        public DojoPlaceholder RequireModule(string module)
        {
            // Order of first request is kept, and dojo.require lines are emitted in that order.
            if (!Modules.Contains(module))
            {
                Modules.Add(module);
            }
            return this;
        }

        /// <summary>
        /// Apply the theme of each stylesheet module (its last part) as a class to the body element
        /// </summary>
        /// <param name="enable">True by default</param>
        public DojoPlaceholder RegisterBodyClass(bool enable=true)
        {
            DoRegisterBodyClass = enable;
            return this;
        }

        /// <summary>
        /// Adds a stylesheet module.
        /// Gets the module from the stylesheet module, 
        /// (first part), and appies the modules path to load the css, i.e. 
        /// pleasant.numeric.mh.mh1 gives module pleasant and loads from pleasant/numeric/mh/mh1/mh1.css
        /// </summary>
        public DojoPlaceholder AddStylesheetModule(string module)
        {
            module = module.Trim();
            if(!StylesheetModules.Contains(module))
            {
                StylesheetModules.Add(module);
            }
            return this;
        }

        private static string GetStylesheetModulePart(string stylesheetModule)
        {
            // Throws if the name has no dot, so stylesheet modules need at least two parts.
            return stylesheetModule.Substring(0, stylesheetModule.IndexOf('.'));
        }

        private static string GetStylesheetThemePart(string stylesheetModule)
        {
            // Theme is the last part: "pleasant.numeric.mh.mh1" gives "mh1".
            return stylesheetModule.Substring(stylesheetModule.LastIndexOf('.') + 1);
        }

        private void RenderStylesheetModules(TextWriter writer)
        {
            if (!StylesheetModules.Any()) return;
            var stylesheets = new List<string>();
            // LocalPath must be set before rendering, or the regex receives null.
            var dojoPath = GetLocalRelativePath();
            StylesheetModules.ForEach(stylesheetModule =>
            {
                var theme = GetStylesheetThemePart(stylesheetModule);
                var module = GetStylesheetModulePart(stylesheetModule);
                stylesheetModule = stylesheetModule.Replace('.', '/');

                string path = dojoPath; //dojo base path
                if(ModulePaths.ContainsKey(module))
                {
                    // A leading '/' replaces the dojo base; the module segment is then dropped so
                    // "pleasant/numeric/mh/mh1" becomes "numeric/mh/mh1" under that path.
                    if(ModulePaths[module].StartsWith("/")) //absolute path (this version completely overrides dojo path)
                    {
                        path = ModulePaths[module];
                        stylesheetModule = stylesheetModule.Replace(module+"/", ""); //dont double the path
                    }
                    else //overrides the default dojoPath
                    {
                        // A relative module path is appended onto the dojo base with a '/'
                        // separator.
                        path = dojoPath + '/' + ModulePaths[module];
                    }
                }
                //The css path is based on the module;
                //does not use the /css/mh/mh1 form, but /pleasant/numeric/mh/mh1/mh1.css
                stylesheets.Add(path + '/' + stylesheetModule + '/' + theme + ".css");
            });
            writer.WriteLine("<style type=\"text/css\">");
            stylesheets.ForEach(s => writer.WriteLine(string.Format("\t@import \"{0}\";", s)));
            writer.WriteLine("</style>");
        }

        /// <summary>
        /// Gets the path where dojo is located by stripping the trailing /dojo/dojo.js from LocalPath.
        /// Used to generate a path for the css html tags.
        /// </summary>
        private string GetLocalRelativePath()
        {
            var path = LocalPath;
            // "/scripts/dojo/dojo.js" becomes "/scripts"; a query suffix after dojo.js is stripped
            // too.
            return Regex.Replace(path, @"[/\\]dojo[/\\]dojo.js[^/\\]*$","",RegexOptions.IgnoreCase);
        }

        private void RenderDojoConfig(TextWriter writer)
        {
            // With no options no dojoConfig is written; Write always sets parseOnLoad first, so
            // this return is not hit from Write.
            if (!DojoConfig.Any()) return;
            var s = new JavaScriptSerializer();
            // dojoConfig must appear before the dojo.js tag, which reads it when it loads.
            writer.WriteLine("<script type=\"text/javascript\">");
            writer.Write("\tvar dojoConfig=");
            writer.Write(s.Serialize(DojoConfig));
            writer.WriteLine(";");
            writer.WriteLine("</script>");
        }

        private void RenderDojoScriptTag(TextWriter writer)
        {
            if (string.IsNullOrWhiteSpace(LocalPath))
            {
                throw new Exception("DojoPlaceholder.LocalPath must have a value");
            }
            writer.WriteLine(string.Format("<script type=\"text/javascript\" src=\"{0}\"></script>",LocalPath));
        }

        private void RenderSetupScripts(TextWriter writer)
        {
            var lines = new List<string>();

            //Register the style as classes for each module 
            if (DoRegisterBodyClass)
            {
                // Themes are deduplicated so two stylesheet modules with the same last part add
                // the class once.
                StylesheetModules.Select(GetStylesheetThemePart)
                    .Distinct()
                        .ForEach(themeName => lines.Add(
                            string.Format("dojo.ready(function(){{dojo.addClass(dojo.body(), '{0}');}});",themeName)));
            }

            
            //Register the module paths dojo
            ModulePaths.ForEach(pair => lines.Add(string.Format("dojo.registerModulePath('{0}', '{1}');",pair.Key, pair.Value)));
            
            //Set up the modules
            Modules.ForEach(module => lines.Add(string.Format("dojo.require('{0}');", module)));
            
            //Call Ready
            OnLoadActions.ForEach(a=>lines.Add(string.Format("dojo.ready({0});",a)));
            
            if (!lines.Any()) return;

            writer.WriteLine("<script type=\"text/javascript\">");
            lines.ForEach(writer.WriteLine);
            writer.WriteLine("</script>");
        }
        
        public void Render()
        {
            Write(ViewContext.HttpContext.Response.Output);
        }

        private void Write(TextWriter writer)
        {
            if (!IsEnabled) return;
            
            // Forces parseOnLoad to "true" on every render, overriding any value set earlier.
            SetDojoConfigOption("parseOnLoad", "true");

            // Order matters: styles, then config, then dojo.js, then setup calls that need dojo
            // loaded.
            RenderStylesheetModules(writer);
            RenderDojoConfig(writer);
            RenderDojoScriptTag(writer);
            RenderSetupScripts(writer);

        }

        public string ToHtmlString()
        {
            var sw = new StringWriter();
            // The HtmlTextWriter wraps the StringWriter; the result is read from the StringWriter.
            var writer = new HtmlTextWriter(sw);
            Write(writer);
            return sw.ToString();
        }

        public override string ToString()
        {
            return ToHtmlString();
        }
    }
}
