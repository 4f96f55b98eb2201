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

		private static string TypeName(object value)
		{
			return value == null ? "null" : value.GetType().FullName;
		}
	}
}
