// Stand-in for the engine's Boo runtime library (Boo.Lang and Boo.Lang.Runtime): Hash,
// GenericGenerator, Builtins.array, DuckTypedAttribute and the RuntimeServices the compiled
// scripts call for equality, casts, string concatenation and unboxing.
// A plain stand-in written for this project's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Boo.Lang
{
	/// <summary>Boo's hash literal: a plain Hashtable.</summary>
	[Serializable]
	public class Hash : Hashtable
	{
		public Hash() {}
	}

	/// <summary>Base of the generator classes the compiler emits: an enumerable made by GetEnumerator.</summary>
	[Serializable]
	public abstract class GenericGenerator<T> : IEnumerable<T>
	{
		public abstract IEnumerator<T> GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		public override string ToString() { return string.Format("generator({0})", typeof(T)); }
	}

	public static class Builtins
	{
		/// <summary>A built-in array of elementType holding what enumerable yields, in order.</summary>
		public static System.Array array(Type elementType, IEnumerable enumerable)
		{
			List<object> values = new List<object>();
			foreach (object v in enumerable) values.Add(v);
			System.Array result = System.Array.CreateInstance(elementType, values.Count);
			for (int i = 0; i < values.Count; i++) result.SetValue(values[i], i);
			return result;
		}
	}

	/// <summary>Marks a member the compiler treats as late bound (no effect here).</summary>
	[AttributeUsage(AttributeTargets.All)]
	public class DuckTypedAttribute : Attribute {}
}

namespace Boo.Lang.Runtime
{
	/// <summary>A value that knows how to turn itself into another type (RuntimeServices.Coerce asks it).</summary>
	public interface ICoercible
	{
		object Coerce(Type toType);
	}

	public static class RuntimeServices
	{
		/// <summary>
		/// Boo's ==: numbers compare by value whatever their types (1 == 1.0f), anything else
		/// by Equals; null equals what says it equals null.
		/// </summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == rhs) return true;
			if (lhs == null) return rhs.Equals(lhs);
			if (rhs == null) return lhs.Equals(rhs);
			TypeCode lhsCode = Type.GetTypeCode(lhs.GetType());
			TypeCode rhsCode = Type.GetTypeCode(rhs.GetType());
			if (IsNumeric(lhsCode) && IsNumeric(rhsCode))
			{
				if (lhsCode == TypeCode.Double || lhsCode == TypeCode.Single || rhsCode == TypeCode.Double || rhsCode == TypeCode.Single)
					return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
				return Convert.ToDecimal(lhs) == Convert.ToDecimal(rhs);
			}
			return lhs.Equals(rhs);
		}

		/// <summary>
		/// Boo's runtime cast: null stays null; a value already of the type is returned as it is;
		/// an ICoercible converts itself; numbers convert to other number types; otherwise an
		/// implicit conversion operator of either type is applied. With no conversion the value
		/// is returned unchanged (the caller's cast then fails).
		/// </summary>
		public static object Coerce(object value, Type toType)
		{
			if (value == null) return null;
			if (toType.IsInstanceOfType(value)) return value;
			ICoercible coercible = value as ICoercible;
			if (coercible != null) return coercible.Coerce(toType);
			Type fromType = value.GetType();
			if (IsNumeric(Type.GetTypeCode(fromType)) && IsNumeric(Type.GetTypeCode(toType)) && !toType.IsEnum)
				return Convert.ChangeType(value, toType);
			MethodInfo conversion = FindImplicitConversion(fromType, toType);
			if (conversion != null) return conversion.Invoke(null, new object[] { value });
			return value;
		}

		/// <summary>Boo's truth test: null and false and zero are false; an implicit bool conversion decides; anything else is true.</summary>
		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool) return (bool)value;
			if (IsNumeric(Type.GetTypeCode(value.GetType()))) return Convert.ToDouble(value) != 0;
			MethodInfo conversion = FindImplicitConversion(value.GetType(), typeof(bool));
			if (conversion != null) return (bool)conversion.Invoke(null, new object[] { value });
			return true;
		}

		public static float UnboxSingle(object value)
		{
			if (value is float) return (float)value;
			return ((IConvertible)value).ToSingle(null);
		}

		// String concatenation as Boo's + compiles it (a null side adds nothing).
		public static string op_Addition(string lhs, string rhs) { return string.Concat(lhs, rhs); }
		public static string op_Addition(string lhs, object rhs) { return string.Concat(lhs, rhs); }
		public static string op_Addition(object lhs, string rhs) { return string.Concat(lhs, rhs); }

		private static bool IsNumeric(TypeCode code)
		{
			switch (code)
			{
				case TypeCode.SByte: case TypeCode.Byte:
				case TypeCode.Int16: case TypeCode.UInt16:
				case TypeCode.Int32: case TypeCode.UInt32:
				case TypeCode.Int64: case TypeCode.UInt64:
				case TypeCode.Single: case TypeCode.Double:
				case TypeCode.Decimal:
					return true;
			}
			return false;
		}

		private static MethodInfo FindImplicitConversion(Type fromType, Type toType)
		{
			foreach (Type owner in new Type[] { fromType, toType })
			{
				for (Type t = owner; t != null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
					{
						if (m.Name != "op_Implicit" || m.ReturnType != toType) continue;
						ParameterInfo[] p = m.GetParameters();
						if (p.Length == 1 && p[0].ParameterType.IsAssignableFrom(fromType)) return m;
					}
				}
			}
			return null;
		}
	}
}
