// Stands in for the Boo and UnityScript runtimes that Boo- and UnityScript-compiled scripts call, done with plain reflection.
using System;
using System.Reflection;

namespace Boo.Lang.Runtime {
	public static class RuntimeServices {
		public static object Coerce(object value, Type toType) {
			if (value == null || toType.IsInstanceOfType(value)) return value;
			return Convert.ChangeType(value, toType);
		}

		public static void SetProperty(object target, string name, object value) {
			Type type = target.GetType();
			PropertyInfo property = type.GetProperty(name);
			if (property != null) {
				property.SetValue(target, Coerce(value, property.PropertyType));
				return;
			}
			FieldInfo field = type.GetField(name);
			field.SetValue(target, Coerce(value, field.FieldType));
		}

		public static bool EqualityOperator(object lhs, object rhs) {
			if (lhs == null || rhs == null) return lhs == rhs;
			if (lhs is IConvertible && rhs is IConvertible && !(lhs is string) && !(rhs is string))
				return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}
	}
}

namespace UnityScript.Lang {
	public static class UnityRuntimeServices {
		// Calls the method by name on the target (a Type for a static method) with the overload that takes the arguments.
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType) {
			Type type = target as Type ?? target.GetType();
			foreach (MethodInfo m in type.GetMethods()) {
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != name || ps.Length != args.Length) continue;
				bool fits = true;
				for (int i = 0; i < ps.Length; i++)
					fits &= args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
				if (fits) return m.Invoke(target is Type ? null : target, args);
			}
			throw new MissingMethodException(type.Name, name);
		}
	}
}
