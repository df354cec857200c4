// Stand-in for NVelocity, which no registry serves: only the members that Pleasant.Reporting calls.
// The engine, its context and the user-directive hook; Template.cs parses and renders.
using System;
using System.Collections.Generic;
using System.IO;
using NVelocity.Context;
using NVelocity.Runtime.Directive;
using NVelocity.Runtime.Parser.Node;

namespace Commons.Collections
{
    /// <summary>Settings by key; a key may hold several values.</summary>
    public class ExtendedProperties
    {
        internal readonly Dictionary<string, List<object>> Values = new Dictionary<string, List<object>>();

        public void AddProperty(string key, object value)
        {
            if (!Values.ContainsKey(key)) Values[key] = new List<object>();
            Values[key].Add(value);
        }
    }
}

namespace NVelocity.Context
{
    public interface IContext
    {
        object Get(string key);
        object Put(string key, object value);
    }

    /// <summary>The context as directives see it while a template renders.</summary>
    public interface IInternalContextAdapter : IContext
    {
    }

    internal class InternalContextAdapter : IInternalContextAdapter
    {
        private readonly IContext _context;
        public InternalContextAdapter(IContext context) { _context = context; }
        public object Get(string key) { return _context.Get(key); }
        public object Put(string key, object value) { return _context.Put(key, value); }
    }
}

namespace NVelocity
{
    /// <summary>The values a template's references name.</summary>
    public class VelocityContext : IContext
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public object Get(string key)
        {
            object value;
            return _values.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>Sets the value and gives the one it replaces.</summary>
        public object Put(string key, object value)
        {
            var old = Get(key);
            _values[key] = value;
            return old;
        }
    }
}

namespace NVelocity.App
{
    /// <summary>
    /// Evaluates templates. Init reads the "userdirective" setting: each value a type name with ';'
    /// in place of ',' ("Type; Assembly"), a Directive whose Name is the directive's.
    /// </summary>
    public class VelocityEngine
    {
        private readonly Dictionary<string, Func<Directive>> _directives = new Dictionary<string, Func<Directive>>();

        public void Init()
        {
        }

        public void Init(Commons.Collections.ExtendedProperties properties)
        {
            List<object> userDirectives;
            if (!properties.Values.TryGetValue("userdirective", out userDirectives)) return;
            foreach (var name in userDirectives)
            {
                var type = Type.GetType(name.ToString().Replace(';', ','), true);
                _directives[((Directive)Activator.CreateInstance(type)).Name] = () => (Directive)Activator.CreateInstance(type);
            }
        }

        /// <summary>Renders the template text with the context's values to the writer.</summary>
        public bool Evaluate(IContext context, TextWriter writer, string logTag, string template)
        {
            var root = new TemplateParser(template, _directives).Parse();
            return root.Render(new InternalContextAdapter(context), writer);
        }
    }
}

namespace NVelocity.Runtime.Directive
{
    public enum DirectiveType
    {
        BLOCK,
        LINE
    }

    /// <summary>
    /// A #name directive. A BLOCK directive's node holds its body (up to #end) as child 0; a LINE
    /// directive has none. Inside a block, the names the directive supports are nested directives.
    /// </summary>
    public abstract class Directive
    {
        public abstract string Name { get; set; }
        public abstract DirectiveType Type { get; }
        public virtual bool AcceptParams { get { return true; } }
        public virtual bool SupportsNestedDirective(string name) { return false; }
        public virtual Directive CreateNestedDirective(string name) { throw new NotSupportedException(name); }
        public abstract bool Render(IInternalContextAdapter context, TextWriter writer, INode node);
    }
}

namespace NVelocity.Runtime.Parser.Node
{
    public interface INode
    {
        int ChildrenCount { get; }
        INode GetChild(int index);
        bool Render(IInternalContextAdapter context, TextWriter writer);
    }

    /// <summary>A user directive in the template; rendering hands it to the directive.</summary>
    public class ASTDirective : NodeBase
    {
        private readonly NVelocity.Runtime.Directive.Directive _directive;

        internal ASTDirective(NVelocity.Runtime.Directive.Directive directive)
        {
            _directive = directive;
        }

        public string DirectiveName { get { return _directive.Name; } }

        public override bool Render(IInternalContextAdapter context, TextWriter writer)
        {
            return _directive.Render(context, writer, this);
        }
    }
}
