// Stand-in for Kendo.Mvc (not served here): the request a Kendo grid posts for its data, and the binder behind
// [DataSourceRequest], which reads page, pageSize, sort, filter, group and aggregate as the grid posts them:
//   sort=Name-asc~Age-desc   group=Region-asc   aggregate=Price-sum~Name-count
//   filter=(Name~contains~'a''b'~or~Name~eq~'x')~and~Age~gt~3~and~Born~lt~datetime'2013-01-31T00-00-00'
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Web.Mvc;
using Kendo.Mvc.UI;

[assembly: InternalsVisibleTo("Telerik.Web.Mvc")]

namespace Kendo.Mvc.UI
{
    public class DataSourceRequest
    {
        /// <summary>The page wanted, from 1.</summary>
        public int Page { get; set; } = 1;

        /// <summary>Items a page; 0 for all.</summary>
        public int PageSize { get; set; }

        public IList<SortDescriptor> Sorts { get; set; } = new List<SortDescriptor>();

        /// <summary>Every item kept meets all of these.</summary>
        public IList<IFilterDescriptor> Filters { get; set; } = new List<IFilterDescriptor>();

        public IList<GroupDescriptor> Groups { get; set; } = new List<GroupDescriptor>();

        public IList<AggregateDescriptor> Aggregates { get; set; } = new List<AggregateDescriptor>();
    }

    /// <summary>Binds the action parameter it marks with <see cref="DataSourceRequestModelBinder"/>.</summary>
    public class DataSourceRequestAttribute : CustomModelBinderAttribute
    {
        public override IModelBinder GetBinder()
        {
            return new DataSourceRequestModelBinder();
        }
    }

    public class DataSourceRequestModelBinder : IModelBinder
    {
        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            var request = (DataSourceRequest)Activator.CreateInstance(bindingContext.ModelType);
            Func<string, string> read = key => bindingContext.ValueProvider.GetValue(key)?.AttemptedValue;
            DataSourceDescriptorParser.Fill(request, read("page"), read("pageSize"), read("sort"), read("filter"), read("group"), read("aggregate"));
            return request;
        }
    }
}

namespace Kendo.Mvc
{
    internal static class DataSourceDescriptorParser
    {
        public static void Fill(DataSourceRequest request, string page, string pageSize, string sort, string filter, string group, string aggregate)
        {
            int number;
            if (int.TryParse(page, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) && number > 0)
                request.Page = number;
            if (int.TryParse(pageSize, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) && number > 0)
                request.PageSize = number;
            request.Sorts = Pairs(sort).Select(x => new SortDescriptor { Member = x[0], SortDirection = Direction(x[1]) }).ToList();
            request.Groups = Pairs(group).Select(x => new GroupDescriptor { Member = x[0], SortDirection = Direction(x[1]) }).ToList();
            // Each pair keeps its function here as one lowercased name; the AggregateDescriptor of
            // Kendo.Mvc instead holds a member and a list of aggregate function objects.
            request.Aggregates = Pairs(aggregate).Select(x => new AggregateDescriptor { Member = x[0], Function = x[1].ToLowerInvariant() }).ToList();
            var parsed = ParseFilter(filter);
            request.Filters = parsed == null ? new List<IFilterDescriptor>() : new List<IFilterDescriptor> { parsed };
        }

        /// <summary>"A-x~B-y" as [A, x], [B, y]; the last dash splits, as a member may hold one.</summary>
        private static IEnumerable<string[]> Pairs(string text)
        {
            if (string.IsNullOrEmpty(text))
                yield break;
            foreach (var part in text.Split(new[] { '~' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var dash = part.LastIndexOf('-');
                yield return dash < 0 ? new[] { part, "" } : new[] { part.Substring(0, dash), part.Substring(dash + 1) };
            }
        }

        private static ListSortDirection Direction(string text)
        {
            return string.Equals(text, "desc", StringComparison.OrdinalIgnoreCase) ? ListSortDirection.Descending : ListSortDirection.Ascending;
        }

        public static IFilterDescriptor ParseFilter(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;
            var parser = new FilterParser(Tokenize(text));
            var result = parser.ParseOr();
            if (!parser.AtEnd)
                throw new FormatException("Unexpected text in the filter: " + text);
            return result;
        }

        private enum Kind { Open, Close, Word, Text, Date }

        private class Token
        {
            public Kind Kind;
            public string Value;
        }

        private static List<Token> Tokenize(string text)
        {
            var tokens = new List<Token>();
            var i = 0;
            while (i < text.Length)
            {
                var c = text[i];
                if (c == '~') { i++; continue; }
                if (c == '(' || c == ')')
                {
                    tokens.Add(new Token { Kind = c == '(' ? Kind.Open : Kind.Close });
                    i++;
                    continue;
                }
                var start = i;
                while (i < text.Length && "~()'".IndexOf(text[i]) < 0)
                    i++;
                var word = text.Substring(start, i - start);
                if (i < text.Length && text[i] == '\'')
                    tokens.Add(new Token { Kind = word == "datetime" ? Kind.Date : Kind.Text, Value = Quoted(text, ref i) });
                else
                    tokens.Add(new Token { Kind = Kind.Word, Value = word });
            }
            return tokens;
        }

        /// <summary>The text between quotes at <paramref name="i"/>; a doubled quote stands for one.</summary>
        private static string Quoted(string text, ref int i)
        {
            var value = new StringBuilder();
            for (i++; i < text.Length; i++)
            {
                if (text[i] != '\'')
                    value.Append(text[i]);
                else if (i + 1 < text.Length && text[i + 1] == '\'')
                    value.Append(text[++i]);
                else
                {
                    i++;
                    return value.ToString();
                }
            }
            throw new FormatException("Unclosed quote in the filter: " + text);
        }

        /// <summary>or-expression := and-expression ("or" and-expression)*; and binds tighter than or.</summary>
        private class FilterParser
        {
            private readonly List<Token> _tokens;
            private int _position;

            public FilterParser(List<Token> tokens)
            {
                _tokens = tokens;
            }

            public bool AtEnd => _position >= _tokens.Count;

            private Token Peek => AtEnd ? null : _tokens[_position];

            private bool PeekWord(string word) => Peek != null && Peek.Kind == Kind.Word && string.Equals(Peek.Value, word, StringComparison.OrdinalIgnoreCase);

            private Token Next()
            {
                if (AtEnd)
                    throw new FormatException("The filter ends too early.");
                return _tokens[_position++];
            }

            public IFilterDescriptor ParseOr()
            {
                return Sequence("or", FilterCompositionLogicalOperator.Or, () => Sequence("and", FilterCompositionLogicalOperator.And, Primary));
            }

            private IFilterDescriptor Sequence(string word, FilterCompositionLogicalOperator logic, Func<IFilterDescriptor> part)
            {
                var first = part();
                if (!PeekWord(word))
                    return first;
                var composite = new CompositeFilterDescriptor { LogicalOperator = logic };
                composite.FilterDescriptors.Add(first);
                while (PeekWord(word))
                {
                    Next();
                    composite.FilterDescriptors.Add(part());
                }
                return composite;
            }

            private IFilterDescriptor Primary()
            {
                var token = Next();
                if (token.Kind == Kind.Open)
                {
                    var inner = ParseOr();
                    if (Next().Kind != Kind.Close)
                        throw new FormatException("A bracket of the filter is not closed.");
                    return inner;
                }
                if (token.Kind != Kind.Word)
                    throw new FormatException("A filter condition starts with a member name.");
                var filter = new FilterDescriptor { Member = token.Value, Operator = Operator(Next().Value) };
                var value = Peek;
                if (value != null && (value.Kind == Kind.Text || value.Kind == Kind.Date || (value.Kind == Kind.Word && !PeekWord("and") && !PeekWord("or"))))
                {
                    Next();
                    filter.Value = Value(value);
                }
                return filter;
            }

            private static object Value(Token token)
            {
                if (token.Kind == Kind.Text)
                    return token.Value;
                if (token.Kind == Kind.Date)
                    return DateTime.ParseExact(token.Value, new[] { "yyyy-MM-ddTHH-mm-ss", "yyyy-MM-ddTHH-mm-ss.fff", "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
                switch (token.Value.ToLowerInvariant())
                {
                    case "null": return null;
                    case "true": return true;
                    case "false": return false;
                }
                decimal number;
                return decimal.TryParse(token.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : (object)token.Value;
            }

            private static FilterOperator Operator(string text)
            {
                switch ((text ?? "").ToLowerInvariant())
                {
                    case "eq": return FilterOperator.IsEqualTo;
                    case "neq": case "ne": return FilterOperator.IsNotEqualTo;
                    case "lt": return FilterOperator.IsLessThan;
                    case "lte": case "le": return FilterOperator.IsLessThanOrEqualTo;
                    case "gt": return FilterOperator.IsGreaterThan;
                    case "gte": case "ge": return FilterOperator.IsGreaterThanOrEqualTo;
                    case "startswith": return FilterOperator.StartsWith;
                    case "endswith": return FilterOperator.EndsWith;
                    case "contains": case "substringof": return FilterOperator.Contains;
                    case "doesnotcontain": return FilterOperator.DoesNotContain;
                    case "isnull": return FilterOperator.IsNull;
                    case "isnotnull": return FilterOperator.IsNotNull;
                    case "isempty": return FilterOperator.IsEmpty;
                    case "isnotempty": return FilterOperator.IsNotEmpty;
                    default: throw new FormatException("Unknown filter operator: " + text);
                }
            }
        }
    }
}
