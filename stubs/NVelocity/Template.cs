// Stand-in for NVelocity (see Api.cs): the template language its callers use. Text, references
// ($name, $!name, ${name}, $name.Property), #foreach($x in $list) (with $velocityCount),
// #if/#elseif/#else (a reference's truth, ==, !=, !, &&, ||), #end, and user directives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using NVelocity.App;
using NVelocity.Context;
using NVelocity.Runtime.Directive;
using NVelocity.Runtime.Parser.Node;

namespace NVelocity.Runtime.Parser.Node
{
    /// <summary>A node with children, rendered one after another.</summary>
    public class NodeBase : INode
    {
        internal readonly List<INode> Children = new List<INode>();

        public int ChildrenCount { get { return Children.Count; } }

        public INode GetChild(int index) { return Children[index]; }

        public virtual bool Render(IInternalContextAdapter context, TextWriter writer)
        {
            foreach (var child in Children) child.Render(context, writer);
            return true;
        }
    }

    internal class TextNode : NodeBase
    {
        private readonly string _text;
        public TextNode(string text) { _text = text; }
        public override bool Render(IInternalContextAdapter context, TextWriter writer) { writer.Write(_text); return true; }
    }

    /// <summary>A reference; one that names nothing is written as it stands, or as nothing when quiet ($!).</summary>
    internal class ReferenceNode : NodeBase
    {
        private readonly string _source, _path;
        private readonly bool _quiet;
        public ReferenceNode(string source, string path, bool quiet) { _source = source; _path = path; _quiet = quiet; }

        public override bool Render(IInternalContextAdapter context, TextWriter writer)
        {
            var value = Expressions.Resolve(context, _path);
            writer.Write(value != null ? Convert.ToString(value, CultureInfo.InvariantCulture) : _quiet ? "" : _source);
            return true;
        }
    }

    internal class ForeachNode : NodeBase
    {
        private readonly string _variable, _source;
        public ForeachNode(string variable, string source) { _variable = variable; _source = source; }

        public override bool Render(IInternalContextAdapter context, TextWriter writer)
        {
            var items = Expressions.Operand(context, _source) as IEnumerable;
            if (items == null || items is string) return true;
            var saved = context.Get(_variable);
            var savedCount = context.Get("velocityCount");
            var count = 0;
            foreach (var item in items)
            {
                context.Put(_variable, item);
                context.Put("velocityCount", ++count);
                base.Render(context, writer);
            }
            context.Put(_variable, saved);
            context.Put("velocityCount", savedCount);
            return true;
        }
    }

    /// <summary>#if with its branches: each a condition (null for #else) and a body.</summary>
    internal class IfNode : NodeBase
    {
        internal readonly List<string> Conditions = new List<string>();

        public override bool Render(IInternalContextAdapter context, TextWriter writer)
        {
            for (int i = 0; i < Conditions.Count; i++)
            {
                if (Conditions[i] == null || Expressions.Condition(context, Conditions[i]))
                {
                    return Children[i].Render(context, writer);
                }
            }
            return true;
        }
    }
}

namespace NVelocity.App
{
    internal static class Expressions
    {
        /// <summary>The value of a dotted path: the context's value, then properties (or dictionary keys) of it.</summary>
        public static object Resolve(IContext context, string path)
        {
            var parts = path.Split('.');
            var value = context.Get(parts[0]);
            foreach (var part in parts.Skip(1))
            {
                if (value == null) return null;
                var dictionary = value as IDictionary;
                if (dictionary != null)
                {
                    value = dictionary.Contains(part) ? dictionary[part] : null;
                    continue;
                }
                var property = value.GetType().GetProperty(part) ?? value.GetType().GetProperties().FirstOrDefault(p => string.Equals(p.Name, part, StringComparison.OrdinalIgnoreCase));
                value = property == null || property.GetIndexParameters().Length > 0 ? null : property.GetValue(value, null);
            }
            return value;
        }

        /// <summary>A reference, a quoted string, a number, true, false or null.</summary>
        public static object Operand(IContext context, string text)
        {
            text = text.Trim();
            var reference = Regex.Match(text, @"^\$!?\{?([A-Za-z_][\w.]*?)\}?$");
            if (reference.Success) return Resolve(context, reference.Groups[1].Value);
            if (text.Length >= 2 && (text[0] == '"' || text[0] == '\'') && text[text.Length - 1] == text[0]) return text.Substring(1, text.Length - 2);
            if (text == "true" || text == "false") return text == "true";
            decimal number;
            if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out number)) return number;
            return null;
        }

        public static bool Condition(IContext context, string text)
        {
            text = text.Trim();
            var or = SplitOutsideQuotes(text, "||");
            if (or.Count > 1) return or.Any(t => Condition(context, t));
            var and = SplitOutsideQuotes(text, "&&");
            if (and.Count > 1) return and.All(t => Condition(context, t));
            foreach (var op in new[] { "==", "!=" })
            {
                var sides = SplitOutsideQuotes(text, op);
                if (sides.Count == 2) return AreEqual(Operand(context, sides[0]), Operand(context, sides[1])) == (op == "==");
            }
            if (text.StartsWith("!")) return !Condition(context, text.Substring(1));
            if (text.StartsWith("(") && text.EndsWith(")")) return Condition(context, text.Substring(1, text.Length - 2));
            var value = Operand(context, text);
            return value is bool ? (bool)value : value != null;
        }

        private static bool AreEqual(object a, object b)
        {
            if (a == null || b == null) return a == null && b == null;
            decimal x, y;
            if (decimal.TryParse(Convert.ToString(a, CultureInfo.InvariantCulture), NumberStyles.Number, CultureInfo.InvariantCulture, out x)
                && decimal.TryParse(Convert.ToString(b, CultureInfo.InvariantCulture), NumberStyles.Number, CultureInfo.InvariantCulture, out y))
                return x == y;
            return Convert.ToString(a, CultureInfo.InvariantCulture) == Convert.ToString(b, CultureInfo.InvariantCulture);
        }

        private static List<string> SplitOutsideQuotes(string text, string separator)
        {
            var parts = new List<string>();
            char quote = '\0';
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (quote != '\0') { if (text[i] == quote) quote = '\0'; continue; }
                if (text[i] == '"' || text[i] == '\'') { quote = text[i]; continue; }
                if (string.CompareOrdinal(text, i, separator, 0, separator.Length) == 0)
                {
                    parts.Add(text.Substring(start, i - start));
                    i += separator.Length - 1;
                    start = i + 1;
                }
            }
            parts.Add(text.Substring(start));
            return parts;
        }
    }

    /// <summary>Parses template text into nodes.</summary>
    internal class TemplateParser
    {
        private readonly string _text;
        private readonly Dictionary<string, Func<Directive>> _directives;
        private readonly Stack<Directive> _enclosing = new Stack<Directive>();
        private int _position;

        public TemplateParser(string text, Dictionary<string, Func<Directive>> directives)
        {
            _text = text ?? "";
            _directives = directives;
        }

        public NodeBase Parse()
        {
            var root = new NodeBase();
            var stop = ParseInto(root);
            if (stop != null) throw new FormatException("#" + stop + " without its #if or block at " + _position);
            return root;
        }

        /// <summary>Parses nodes into the parent until #end, #else or #elseif, and gives which (null at the end of text).</summary>
        private string ParseInto(NodeBase parent)
        {
            var text = new StringBuilder();
            while (_position < _text.Length)
            {
                int start = _position;
                INode node = null;
                string stop = null;
                if (_text[_position] == '$') node = ParseReference();
                else if (_text[_position] == '#') node = ParseDirective(out stop);
                if (node == null && stop == null)
                {
                    _position = start + 1;
                    text.Append(_text[start]);
                    continue;
                }
                if (text.Length > 0) { parent.Children.Add(new TextNode(text.ToString())); text.Clear(); }
                if (stop != null) return stop;
                parent.Children.Add(node);
            }
            if (text.Length > 0) parent.Children.Add(new TextNode(text.ToString()));
            return null;
        }

        private INode ParseReference()
        {
            var match = new Regex(@"\G\$(!?)(\{([A-Za-z_][\w-]*(?:\.[A-Za-z_][\w-]*)*)\}|([A-Za-z_][\w-]*(?:\.[A-Za-z_][\w-]*)*))").Match(_text, _position);
            if (!match.Success) return null;
            _position += match.Length;
            var path = match.Groups[3].Success ? match.Groups[3].Value : match.Groups[4].Value;
            return new ReferenceNode(match.Value, path, match.Groups[1].Value == "!");
        }

        private INode ParseDirective(out string stop)
        {
            stop = null;
            var match = new Regex(@"\G#([A-Za-z]+)").Match(_text, _position);
            if (!match.Success) return null;
            var name = match.Groups[1].Value;
            Func<Directive> create;
            Directive nested = _enclosing.Count > 0 && _enclosing.Peek().SupportsNestedDirective(name) ? _enclosing.Peek().CreateNestedDirective(name) : null;
            if (name != "end" && name != "else" && name != "elseif" && name != "foreach" && name != "if" && nested == null && !_directives.TryGetValue(name, out create))
                return null;
            _position += match.Length;
            if (name == "end" || name == "else") { stop = name; return null; }
            var arguments = ParseArguments();
            if (name == "elseif") { stop = name; _pendingCondition = arguments; return null; }
            if (name == "foreach")
            {
                var loop = Regex.Match(arguments ?? "", @"^\s*\$!?\{?(\w+)\}?\s+in\s+(.+?)\s*$");
                if (!loop.Success) throw new FormatException("#foreach(" + arguments + ")");
                var node = new ForeachNode(loop.Groups[1].Value, loop.Groups[2].Value);
                Expect(ParseInto(node), "end");
                return node;
            }
            if (name == "if")
            {
                var node = new IfNode();
                var condition = arguments;
                while (true)
                {
                    var body = new NodeBase();
                    var end = ParseInto(body);
                    node.Conditions.Add(condition);
                    node.Children.Add(body);
                    if (end == "end") return node;
                    if (condition == null || end == null) throw new FormatException("#if without #end");
                    condition = end == "else" ? null : _pendingCondition;
                }
            }
            var directive = nested ?? _directives[name]();
            var directiveNode = new ASTDirective(directive);
            if (directive.Type == DirectiveType.BLOCK)
            {
                var body = new NodeBase();
                _enclosing.Push(directive);
                Expect(ParseInto(body), "end");
                _enclosing.Pop();
                directiveNode.Children.Add(body);
            }
            return directiveNode;
        }

        private string _pendingCondition;

        /// <summary>The text between balanced parentheses after a directive's name, or null when there are none.</summary>
        private string ParseArguments()
        {
            int position = _position;
            while (position < _text.Length && _text[position] == ' ') position++;
            if (position >= _text.Length || _text[position] != '(') return null;
            int depth = 0;
            char quote = '\0';
            for (int i = position; i < _text.Length; i++)
            {
                var c = _text[i];
                if (quote != '\0') { if (c == quote) quote = '\0'; continue; }
                if (c == '"' || c == '\'') quote = c;
                else if (c == '(') depth++;
                else if (c == ')' && --depth == 0)
                {
                    _position = i + 1;
                    return _text.Substring(position + 1, i - position - 1);
                }
            }
            throw new FormatException("Unclosed ( at " + position);
        }

        private static void Expect(string stop, string expected)
        {
            if (stop != expected) throw new FormatException("#" + expected + " expected, found " + (stop == null ? "the end of the template" : "#" + stop));
        }
    }
}
