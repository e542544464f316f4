// Stand-in for DevExpress.Data.Filtering (outside code, not available here): criteria trees, the
// criteria language parser and in-memory evaluation against objects (property paths via reflection).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace DevExpress.Data.Filtering
{
    public enum BinaryOperatorType { Equal, NotEqual, Greater, Less, LessOrEqual, GreaterOrEqual, Like, Plus, Minus, Multiply, Divide, Modulo }
    public enum UnaryOperatorType { Not, IsNull, Minus, Plus }
    public enum GroupOperatorType { And, Or }

    public interface ICustomFunctionOperator
    {
        string Name { get; }
        object Evaluate(params object[] operands);
        Type ResultType(params Type[] operands);
    }

    public abstract class CriteriaOperator
    {
        static readonly Dictionary<string, ICustomFunctionOperator> customFunctions = new Dictionary<string, ICustomFunctionOperator>(StringComparer.OrdinalIgnoreCase);

        public static CriteriaOperator Parse(string criteria, params object[] parameters)
        {
            return string.IsNullOrWhiteSpace(criteria) ? null : new CriteriaParser(criteria, parameters).ParseAll();
        }
        public static CriteriaOperator And(params CriteriaOperator[] operands) { return GroupOperator.Combine(GroupOperatorType.And, operands); }
        public static CriteriaOperator Or(params CriteriaOperator[] operands) { return GroupOperator.Combine(GroupOperatorType.Or, operands); }
        public static void RegisterCustomFunction(ICustomFunctionOperator function) { customFunctions[function.Name] = function; }
        public static ICustomFunctionOperator GetCustomFunction(string name)
        {
            ICustomFunctionOperator f;
            return customFunctions.TryGetValue(name, out f) ? f : null;
        }

        /// <summary>Evaluates this criteria/expression against the given object.</summary>
        internal abstract object Eval(object target);
        internal bool Fit(object target) { return Equals(Eval(target), true); }
        internal static bool Fit(CriteriaOperator criteria, object target) { return ReferenceEquals(criteria, null) || criteria.Fit(target); }

        internal static object GetPath(object target, string path)
        {
            foreach (var part in path.Split('.'))
            {
                if (target == null) return null;
                if (part == "This") continue;
                var prop = target.GetType().GetProperty(part);
                if (prop == null) throw new InvalidOperationException("Property '" + part + "' not found on " + target.GetType().Name);
                target = prop.GetValue(target, null);
            }
            return target;
        }

        static bool IsNumber(object o)
        {
            return o is int || o is long || o is double || o is decimal || o is float || o is short || o is byte || o is uint || o is ulong || o is ushort || o is sbyte || o is Enum;
        }
        internal static int? Compare(object a, object b)
        {
            if (a == null || b == null) return a == null && b == null ? 0 : (int?)null;
            if (a is Enum && b is string) return string.Compare(a.ToString(), (string)b, StringComparison.Ordinal);
            if (b is Enum && a is string) return string.Compare((string)a, b.ToString(), StringComparison.Ordinal);
            if (IsNumber(a) && IsNumber(b)) return Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b));
            if (a is Guid && b is string) b = Guid.Parse((string)b);
            if (b is Guid && a is string) a = Guid.Parse((string)a);
            if (a is bool && b is string) b = bool.Parse((string)b);
            if (a is string && b is string) return string.CompareOrdinal((string)a, (string)b);
            if (a.GetType() == b.GetType() && a is IComparable) return ((IComparable)a).CompareTo(b);
            return Equals(a, b) ? 0 : (int?)null;
        }
    }

    public class OperandProperty : CriteriaOperator
    {
        public OperandProperty(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; set; }
        internal override object Eval(object target) { return GetPath(target, PropertyName); }
    }

    public class OperandValue : CriteriaOperator
    {
        public OperandValue(object value) { Value = value; }
        public object Value { get; set; }
        internal override object Eval(object target) { return Value; }
    }

    public class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator(CriteriaOperator left, CriteriaOperator right, BinaryOperatorType type) { LeftOperand = left; RightOperand = right; OperatorType = type; }
        public BinaryOperator(string propertyName, object value, BinaryOperatorType type = BinaryOperatorType.Equal)
            : this(new OperandProperty(propertyName), new OperandValue(value), type) { }
        public CriteriaOperator LeftOperand { get; set; }
        public CriteriaOperator RightOperand { get; set; }
        public BinaryOperatorType OperatorType { get; set; }

        internal override object Eval(object target)
        {
            object l = LeftOperand.Eval(target), r = RightOperand.Eval(target);
            switch (OperatorType)
            {
                case BinaryOperatorType.Like:
                    if (l == null || r == null) return false;
                    var pattern = "^" + Regex.Escape(r.ToString()).Replace("%", ".*").Replace("_", ".") + "$";
                    return Regex.IsMatch(l.ToString(), pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
                case BinaryOperatorType.Plus:
                    if (l is string || r is string) return string.Concat(l, r);
                    return l == null || r == null ? null : (object)(Convert.ToDecimal(l) + Convert.ToDecimal(r));
                case BinaryOperatorType.Minus: return Arith(l, r, (x, y) => x - y);
                case BinaryOperatorType.Multiply: return Arith(l, r, (x, y) => x * y);
                case BinaryOperatorType.Divide: return Arith(l, r, (x, y) => x / y);
                case BinaryOperatorType.Modulo: return Arith(l, r, (x, y) => x % y);
            }
            var c = Compare(l, r);
            switch (OperatorType)
            {
                case BinaryOperatorType.Equal: return c == 0;
                case BinaryOperatorType.NotEqual: return c != 0;
                case BinaryOperatorType.Greater: return c > 0;
                case BinaryOperatorType.Less: return c < 0;
                case BinaryOperatorType.GreaterOrEqual: return c >= 0;
                default: return c <= 0;
            }
        }
        static object Arith(object l, object r, Func<decimal, decimal, decimal> f)
        {
            return l == null || r == null ? null : (object)f(Convert.ToDecimal(l), Convert.ToDecimal(r));
        }
    }

    public class UnaryOperator : CriteriaOperator
    {
        public UnaryOperator(UnaryOperatorType type, CriteriaOperator operand) { OperatorType = type; Operand = operand; }
        public UnaryOperator(UnaryOperatorType type, string propertyName) : this(type, new OperandProperty(propertyName)) { }
        public UnaryOperatorType OperatorType { get; set; }
        public CriteriaOperator Operand { get; set; }
        internal override object Eval(object target)
        {
            var v = Operand.Eval(target);
            switch (OperatorType)
            {
                case UnaryOperatorType.Not: return v == null ? null : (object)!Convert.ToBoolean(v);
                case UnaryOperatorType.IsNull: return v == null;
                case UnaryOperatorType.Minus: return v == null ? null : (object)-Convert.ToDecimal(v);
                default: return v;
            }
        }
    }

    public class GroupOperator : CriteriaOperator
    {
        public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands) { OperatorType = type; Operands = new List<CriteriaOperator>(operands); }
        public GroupOperator(params CriteriaOperator[] operands) : this(GroupOperatorType.And, operands) { }
        public GroupOperatorType OperatorType { get; set; }
        public List<CriteriaOperator> Operands { get; private set; }

        public static CriteriaOperator Combine(GroupOperatorType type, params CriteriaOperator[] operands)
        {
            var list = operands.Where(o => !ReferenceEquals(o, null)).ToArray();
            return list.Length == 0 ? null : list.Length == 1 ? list[0] : new GroupOperator(type, list);
        }
        internal override object Eval(object target)
        {
            bool and = OperatorType == GroupOperatorType.And;
            foreach (var o in Operands)
                if (Equals(o.Eval(target), true) != and) return !and;
            return and;
        }
    }

    public class InOperator : CriteriaOperator
    {
        public InOperator(CriteriaOperator left, IEnumerable<CriteriaOperator> operands) { LeftOperand = left; Operands = operands.ToList(); }
        public InOperator(string propertyName, IEnumerable values) : this(new OperandProperty(propertyName), values.Cast<object>().Select(v => (CriteriaOperator)new OperandValue(v))) { }
        public CriteriaOperator LeftOperand { get; set; }
        public List<CriteriaOperator> Operands { get; private set; }
        internal override object Eval(object target)
        {
            var l = LeftOperand.Eval(target);
            return Operands.Any(o => Compare(l, o.Eval(target)) == 0);
        }
    }

    /// <summary>Built-in string functions (Contains, StartsWith, EndsWith, Upper, Lower, Len, IsNullOrEmpty, Iif) and registered custom functions.</summary>
    public class FunctionOperator : CriteriaOperator
    {
        public FunctionOperator(string name, params CriteriaOperator[] operands) { Name = name; Operands = new List<CriteriaOperator>(operands); }
        public string Name { get; set; }
        public List<CriteriaOperator> Operands { get; private set; }
        internal override object Eval(object target)
        {
            var a = Operands.Select(o => o.Eval(target)).ToArray();
            Func<int, string> s = i => a[i] == null ? null : a[i].ToString();
            switch (Name.ToLowerInvariant())
            {
                case "contains": return s(0) != null && s(1) != null && s(0).IndexOf(s(1), StringComparison.OrdinalIgnoreCase) >= 0;
                case "startswith": return s(0) != null && s(1) != null && s(0).StartsWith(s(1), StringComparison.OrdinalIgnoreCase);
                case "endswith": return s(0) != null && s(1) != null && s(0).EndsWith(s(1), StringComparison.OrdinalIgnoreCase);
                case "upper": return s(0)?.ToUpperInvariant();
                case "lower": return s(0)?.ToLowerInvariant();
                case "len": return s(0)?.Length;
                case "isnullorempty": return string.IsNullOrEmpty(s(0));
                case "iif": return Equals(a[0], true) ? a[1] : a[2];
            }
            // Only the eight names above and registered functions are known here. Other DevExpress
            // built-ins such as Now, Today, Trim or Substring throw in this stub unless
            // registered, whereas DevExpress evaluates them.
            var custom = GetCustomFunction(Name);
            if (custom == null) throw new InvalidOperationException("Unknown function '" + Name + "'");
            return custom.Evaluate(a);
        }
    }

    /// <summary>Recursive-descent parser of the criteria language the project writes.</summary>
    class CriteriaParser
    {
        readonly List<object> tokens = new List<object>(); // string = symbol/word, Literal = value
        readonly object[] parameters;
        int pos, paramIndex;
        class Literal { public object Value; }
        class Name { public string Text; }

        /// <summary>
        /// This tokenizer and parser read only quoted strings, [names], #dates#, plain numbers,
        /// words, ? parameters and operator symbols. DevExpress criteria text such as
        /// [Items][...].Count() aggregates, Between(...) or ##Enum#...# literals throws a
        /// FormatException here, although DevExpress parses it.
        /// </summary>
        public CriteriaParser(string text, object[] parameters)
        {
            this.parameters = parameters ?? new object[0];
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '\'')
                {
                    var sb = new System.Text.StringBuilder();
                    for (i++; i < text.Length; i++)
                    {
                        if (text[i] == '\'') { if (i + 1 < text.Length && text[i + 1] == '\'') { sb.Append('\''); i++; } else break; }
                        else sb.Append(text[i]);
                    }
                    i++;
                    tokens.Add(new Literal { Value = sb.ToString() });
                }
                else if (c == '[')
                {
                    int end = text.IndexOf(']', i);
                    tokens.Add(new Name { Text = text.Substring(i + 1, end - i - 1) });
                    i = end + 1;
                }
                else if (c == '#')
                {
                    int end = text.IndexOf('#', i + 1);
                    tokens.Add(new Literal { Value = DateTime.Parse(text.Substring(i + 1, end - i - 1), CultureInfo.InvariantCulture) });
                    i = end + 1;
                }
                else if (char.IsDigit(c))
                {
                    int start = i;
                    while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.')) i++;
                    var num = text.Substring(start, i - start);
                    tokens.Add(new Literal { Value = num.Contains(".") ? (object)double.Parse(num, CultureInfo.InvariantCulture) : int.Parse(num) });
                }
                else if (char.IsLetter(c) || c == '_' || c == '@')
                {
                    int start = i;
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '.' || text[i] == '@')) i++;
                    var word = text.Substring(start, i - start);
                    switch (word.ToLowerInvariant())
                    {
                        case "true": tokens.Add(new Literal { Value = true }); break;
                        case "false": tokens.Add(new Literal { Value = false }); break;
                        case "null": tokens.Add("null"); break;
                        case "and": case "or": case "not": case "is": case "like": case "in": tokens.Add(word.ToLowerInvariant()); break;
                        default: tokens.Add(new Name { Text = word }); break;
                    }
                }
                else
                {
                    var two = i + 1 < text.Length ? text.Substring(i, 2) : null;
                    if (two == "==" || two == "!=" || two == "<>" || two == "<=" || two == ">=" || two == "&&" || two == "||") { tokens.Add(two); i += 2; }
                    else { tokens.Add(c.ToString()); i++; }
                }
            }
        }

        object Peek { get { return pos < tokens.Count ? tokens[pos] : null; } }
        bool Accept(string symbol)
        {
            if (Peek as string != symbol) return false;
            pos++;
            return true;
        }
        void Expect(string symbol)
        {
            if (!Accept(symbol)) throw new FormatException("Criteria: '" + symbol + "' expected at token " + pos);
        }

        public CriteriaOperator ParseAll()
        {
            var result = ParseOr();
            if (pos != tokens.Count) throw new FormatException("Criteria: unexpected token at " + pos);
            return result;
        }
        CriteriaOperator ParseOr()
        {
            var left = ParseAnd();
            while (Accept("or") || Accept("||")) left = GroupOperator.Combine(GroupOperatorType.Or, left, ParseAnd());
            return left;
        }
        CriteriaOperator ParseAnd()
        {
            var left = ParseNot();
            while (Accept("and") || Accept("&&")) left = GroupOperator.Combine(GroupOperatorType.And, left, ParseNot());
            return left;
        }
        CriteriaOperator ParseNot()
        {
            if (Accept("not") || Accept("!")) return new UnaryOperator(UnaryOperatorType.Not, ParseNot());
            return ParseComparison();
        }
        static readonly Dictionary<string, BinaryOperatorType> comparisons = new Dictionary<string, BinaryOperatorType>
        {
            { "=", BinaryOperatorType.Equal }, { "==", BinaryOperatorType.Equal }, { "!=", BinaryOperatorType.NotEqual }, { "<>", BinaryOperatorType.NotEqual },
            { "<", BinaryOperatorType.Less }, { ">", BinaryOperatorType.Greater }, { "<=", BinaryOperatorType.LessOrEqual }, { ">=", BinaryOperatorType.GreaterOrEqual },
            { "like", BinaryOperatorType.Like },
        };
        CriteriaOperator ParseComparison()
        {
            var left = ParseAdditive();
            BinaryOperatorType type;
            var sym = Peek as string;
            if (sym != null && comparisons.TryGetValue(sym, out type)) { pos++; return new BinaryOperator(left, ParseAdditive(), type); }
            if (Accept("is"))
            {
                bool not = Accept("not");
                Expect("null");
                var isNull = new UnaryOperator(UnaryOperatorType.IsNull, left);
                return not ? new UnaryOperator(UnaryOperatorType.Not, isNull) : (CriteriaOperator)isNull;
            }
            if (Accept("in"))
            {
                Expect("(");
                var list = new List<CriteriaOperator>();
                do list.Add(ParseAdditive()); while (Accept(","));
                Expect(")");
                return new InOperator(left, list);
            }
            return left;
        }
        CriteriaOperator ParseAdditive()
        {
            var left = ParseMultiplicative();
            while (true)
            {
                if (Accept("+")) left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.Plus);
                else if (Accept("-")) left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.Minus);
                else return left;
            }
        }
        CriteriaOperator ParseMultiplicative()
        {
            var left = ParseUnary();
            while (true)
            {
                if (Accept("*")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Multiply);
                else if (Accept("/")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Divide);
                else if (Accept("%")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Modulo);
                else return left;
            }
        }
        CriteriaOperator ParseUnary()
        {
            if (Accept("-")) return new UnaryOperator(UnaryOperatorType.Minus, ParseUnary());
            if (Accept("!")) return new UnaryOperator(UnaryOperatorType.Not, ParseUnary());
            var t = Peek;
            pos++;
            if (t is Literal) return new OperandValue(((Literal)t).Value);
            if (Equals(t, "null")) return new OperandValue(null);
            if (Equals(t, "?")) return new OperandValue(parameters[paramIndex++]);
            if (Equals(t, "(")) { var inner = ParseOr(); Expect(")"); return inner; }
            var name = t as Name;
            if (name == null) throw new FormatException("Criteria: unexpected token at " + (pos - 1));
            if (Accept("("))
            {
                var args = new List<CriteriaOperator>();
                if (!Accept(")")) { do args.Add(ParseOr()); while (Accept(",")); Expect(")"); }
                return new FunctionOperator(name.Text, args.ToArray());
            }
            return new OperandProperty(name.Text);
        }
    }
}
