// Replacement of the Boo runtime's late-bound services (Boo.Lang.dll) that UnityScript-compiled
// scripts call: members, indexing, operators and conversions on values whose type is known only
// when they run, found by reflection whether public or not.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

[assembly: InternalsVisibleTo("UnityScript.Lang")]

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

        static T Find<T>(Type type, Func<Type, T> lookup) where T : class
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                T found = lookup(t);
                if (found != null) return found;
            }
            return null;
        }

        public static object Invoke(object target, string name, object[] args)
        {
            Type type = target.GetType();
            MethodInfo method = Find(type, t => t.GetMethods(All)
                    .Where(m => m.Name == name && !m.IsGenericMethodDefinition && Accepts(m.GetParameters(), args))
                    .OrderByDescending(m => m.GetParameters().Zip(args, (p, a) => a != null && p.ParameterType == a.GetType()).Count(x => x))
                    .FirstOrDefault())
                ?? throw new MissingMethodException(type.FullName, name);
            ParameterInfo[] ps = method.GetParameters();
            return Call(method, target, args.Select((a, i) => Coerce(a, ps[i].ParameterType)).ToArray());
        }

        static object Call(MethodBase method, object target, object[] args)
        {
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        static bool Accepts(ParameterInfo[] ps, object[] args) =>
            ps.Length == args.Length && ps.Zip(args, (p, a) => CanCoerce(a, p.ParameterType)).All(x => x);

        static bool CanCoerce(object value, Type to)
        {
            if (value == null) return !to.IsValueType;
            Type from = value.GetType();
            return to.IsAssignableFrom(from) || (IsNumber(value) && (to.IsPrimitive || to.IsEnum) && to != typeof(bool))
                || Conversion(from, to) != null;
        }

        internal static object GetProperty(object target, string name)
        {
            Type type = target.GetType();
            FieldInfo field = Find(type, t => t.GetField(name, All));
            if (field != null) return field.GetValue(target);
            PropertyInfo property = Find(type, t => t.GetProperty(name, All))
                ?? throw new MissingMemberException(type.FullName, name);
            return Call(property.GetGetMethod(true), target, null);
        }

        public static object SetProperty(object target, string name, object value)
        {
            Type type = target.GetType();
            FieldInfo field = Find(type, t => t.GetField(name, All));
            if (field != null)
            {
                field.SetValue(target, Coerce(value, field.FieldType));
                return value;
            }
            PropertyInfo property = Find(type, t => t.GetProperty(name, All))
                ?? throw new MissingMemberException(type.FullName, name);
            Call(property.GetSetMethod(true), target, new[] { Coerce(value, property.PropertyType) });
            return value;
        }

        // An empty member name indexes the target itself.
        public static object GetSlice(object target, string name, object[] args)
        {
            object container = name.Length == 0 ? target : GetProperty(target, name);
            switch (container)
            {
                case Array a: return a.GetValue(args.Select(UnboxInt32).ToArray());
                case IList l: return l[UnboxInt32(args[0])];
                default: return Invoke(container, "get_Item", args);
            }
        }

        // The last argument is the value; the ones before it are the indexes.
        public static object SetSlice(object target, string name, object[] args)
        {
            object container = name.Length == 0 ? target : GetProperty(target, name);
            object value = args[args.Length - 1];
            object[] indexes = args.Take(args.Length - 1).ToArray();
            switch (container)
            {
                case Array a:
                    a.SetValue(Coerce(value, a.GetType().GetElementType()), indexes.Select(UnboxInt32).ToArray());
                    break;
                case IList l:
                    l[UnboxInt32(indexes[0])] = value;
                    break;
                default:
                    Invoke(container, "set_Item", args);
                    break;
            }
            return value;
        }

        static bool IsNumber(object o) =>
            o is sbyte || o is byte || o is short || o is ushort || o is int || o is uint
            || o is long || o is ulong || o is float || o is double || o is decimal;

        // Numbers are equal across their types; null equals a destroyed engine object through
        // the type's own == operator.
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (ReferenceEquals(lhs, rhs)) return true;
            if (IsNumber(lhs) && IsNumber(rhs))
                return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
            MethodInfo op = Operator("op_Equality", lhs, rhs);
            if (op != null) return (bool)Call(op, null, new[] { lhs, rhs });
            return lhs != null && lhs.Equals(rhs);
        }

        static MethodInfo Operator(string name, object lhs, object rhs)
        {
            foreach (object side in new[] { lhs, rhs })
            {
                if (side == null) continue;
                MethodInfo op = side.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                    .FirstOrDefault(m => m.Name == name && Accepts(m.GetParameters(), new[] { lhs, rhs }));
                if (op != null) return op;
            }
            return null;
        }

        public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
        {
            if (IsNumber(lhs) && IsNumber(rhs)) return Arithmetic(operatorName, lhs, rhs);
            if (operatorName == "op_Addition" && (lhs is string || rhs is string)) return Text(lhs) + Text(rhs);
            MethodInfo op = Operator(operatorName, lhs, rhs)
                ?? throw new InvalidOperationException(operatorName + " is not defined for " + lhs?.GetType() + " and " + rhs?.GetType());
            ParameterInfo[] ps = op.GetParameters();
            return Call(op, null, new[] { Coerce(lhs, ps[0].ParameterType), Coerce(rhs, ps[1].ParameterType) });
        }

        // The wider operand decides the result's type: double, then float, then long, then int.
        static object Arithmetic(string op, object lhs, object rhs)
        {
            bool real = lhs is float || rhs is float || lhs is double || rhs is double || lhs is decimal || rhs is decimal;
            if (real)
            {
                double a = Convert.ToDouble(lhs, CultureInfo.InvariantCulture), b = Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
                bool wide = lhs is double || rhs is double || lhs is decimal || rhs is decimal;
                switch (op)
                {
                    case "op_LessThan": return a < b;
                    case "op_GreaterThan": return a > b;
                    case "op_GreaterThanOrEqual": return a >= b;
                }
                // Only +, -, * and % are computed, and above only <, > and >=. So op_Division,
                // op_LessThanOrEqual or any other name throws InvalidOperationException here, on
                // reals and, in the integer branch too, on whole numbers, while Boo's runtime
                // computes these on numbers.
                double r = Compute(op, a, b);
                return wide ? r : (object)(float)r;
            }
            else
            {
                long a = Convert.ToInt64(lhs, CultureInfo.InvariantCulture), b = Convert.ToInt64(rhs, CultureInfo.InvariantCulture);
                switch (op)
                {
                    case "op_LessThan": return a < b;
                    case "op_GreaterThan": return a > b;
                    case "op_GreaterThanOrEqual": return a >= b;
                }
                long r = op switch
                {
                    "op_Addition" => a + b,
                    "op_Subtraction" => a - b,
                    "op_Multiply" => a * b,
                    "op_Modulus" => a % b,
                    _ => throw new InvalidOperationException(op),
                };
                return lhs is long || rhs is long ? r : (object)(int)r;
            }
        }

        static double Compute(string op, double a, double b) => op switch
        {
            "op_Addition" => a + b,
            "op_Subtraction" => a - b,
            "op_Multiply" => a * b,
            "op_Modulus" => a % b,
            _ => throw new InvalidOperationException(op),
        };

        public static bool ToBool(object value)
        {
            switch (value)
            {
                case null: return false;
                case bool b: return b;
                case string s: return s.Length > 0;
            }
            if (IsNumber(value)) return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
            MethodInfo toBool = Conversion(value.GetType(), typeof(bool));
            return toBool == null || (bool)Call(toBool, null, new[] { value });
        }

        public static int UnboxInt32(object value) => Convert.ToInt32(value, CultureInfo.InvariantCulture);

        public static bool UnboxBoolean(object value) => Convert.ToBoolean(value, CultureInfo.InvariantCulture);

        static MethodInfo Conversion(Type from, Type to)
        {
            foreach (Type side in new[] { from, to })
            {
                MethodInfo m = side.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                    .FirstOrDefault(x => (x.Name == "op_Implicit" || x.Name == "op_Explicit") && x.ReturnType == to
                        && x.GetParameters()[0].ParameterType.IsAssignableFrom(from));
                if (m != null) return m;
            }
            return null;
        }

        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            if (IsNumber(value) && toType.IsEnum) return Enum.ToObject(toType, value);
            if (IsNumber(value) && toType.IsPrimitive) return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
            MethodInfo conversion = Conversion(value.GetType(), toType)
                ?? throw new InvalidCastException("Cannot convert " + value.GetType() + " to " + toType);
            return Call(conversion, null, new[] { value });
        }

        static string Text(object value) => value is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : value?.ToString() ?? "";

        public static string op_Addition(string lhs, object rhs) => lhs + Text(rhs);
    }
}
