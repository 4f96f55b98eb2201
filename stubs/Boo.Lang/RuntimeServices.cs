// Stand-in for the Boo runtime's Boo.Lang.Runtime.RuntimeServices (dynamic operators and unboxing used by UnityScript code).
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string left, string right)
		{
			return string.Concat(left, right);
		}

		public static string op_Addition(string left, object right)
		{
			return string.Concat(left, right);
		}

		public static string op_Addition(object left, string right)
		{
			return string.Concat(left, right);
		}

		public static object op_Addition(object left, object right)
		{
			if (left is string || right is string)
				return string.Concat(left, right);
			TypeCode a = NumericCode(left), b = NumericCode(right);
			if (a == TypeCode.Empty || b == TypeCode.Empty)
				throw new InvalidOperationException("Operator '+' cannot be used with operands of type '" + TypeName(left) + "' and '" + TypeName(right) + "'.");
			IFormatProvider inv = CultureInfo.InvariantCulture;
			IConvertible l = (IConvertible)left, r = (IConvertible)right;
			if (a == TypeCode.Decimal || b == TypeCode.Decimal) return l.ToDecimal(inv) + r.ToDecimal(inv);
			if (a == TypeCode.Double || b == TypeCode.Double) return l.ToDouble(inv) + r.ToDouble(inv);
			if (a == TypeCode.Single || b == TypeCode.Single) return l.ToSingle(inv) + r.ToSingle(inv);
			if (a == TypeCode.UInt64 || b == TypeCode.UInt64) return l.ToUInt64(inv) + r.ToUInt64(inv);
			if (a == TypeCode.Int64 || b == TypeCode.Int64) return l.ToInt64(inv) + r.ToInt64(inv);
			if (a == TypeCode.UInt32 || b == TypeCode.UInt32)
			{
				if (IsSigned(a) || IsSigned(b)) return l.ToInt64(inv) + r.ToInt64(inv);
				return l.ToUInt32(inv) + r.ToUInt32(inv);
			}
			return l.ToInt32(inv) + r.ToInt32(inv);
		}

		public static bool UnboxBoolean(object value)
		{
			if (value is bool b) return b;
			if (NumericCode(value) != TypeCode.Empty) return ((IConvertible)value).ToDouble(CultureInfo.InvariantCulture) != 0;
			throw new InvalidCastException("Cannot unbox '" + TypeName(value) + "' as bool.");
		}

		public static int UnboxInt32(object value)
		{
			if (value is int i) return i;
			switch (NumericCode(value))
			{
				case TypeCode.Empty: throw new InvalidCastException("Cannot unbox '" + TypeName(value) + "' as int.");
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal: return checked((int)Math.Truncate(((IConvertible)value).ToDouble(CultureInfo.InvariantCulture)));
				default: return ((IConvertible)value).ToInt32(CultureInfo.InvariantCulture);
			}
		}

		private static TypeCode NumericCode(object value)
		{
			TypeCode code = value is IConvertible c && !(value is Enum) ? c.GetTypeCode() : TypeCode.Empty;
			return code >= TypeCode.SByte && code <= TypeCode.Decimal ? code : TypeCode.Empty;
		}

		private static bool IsSigned(TypeCode code)
		{
			return code == TypeCode.SByte || code == TypeCode.Int16 || code == TypeCode.Int32;
		}

		private static string TypeName(object value)
		{
			return value == null ? "null" : value.GetType().FullName;
		}
	}
}
