using System;
using System.Reflection;

public class ReflectionUtil
{
	public ReflectionUtil ()
	{
	}

	/// <summary>
	/// 获取对象的类型名称
	/// </summary>
	/// <param name="obj">对象</param>
	/// <returns>类型</returns>
	public static String getTypeName(object obj) {
		return obj.GetType().Name;
	}
	
	/// <summary>
	/// 获取类中指定字段的值
	/// </summary>
	/// <param name="obj">类名</param>
	/// <param name="attr">字段名</param>
	/// <returns>字段的值</returns>
	public static object getValueOf(object obj, string attr) {
		Type t=obj.GetType();
		FieldInfo fi = t.GetField(attr, BindingFlags.Static|BindingFlags.Public);
		object value = null;
		if(null != fi) {
			value = fi.GetValue(null);
		}
		return value;
	}
	
	/// <summary>
	/// 获取类中指定字段的值
	/// </summary>
	/// <param name="obj">类名</param>
	/// <param name="attr">字段名</param>
	/// <returns>字段的值</returns>
	public static object getValueOf(Type obj, string attr) {
		Type t=obj;
		FieldInfo fi = t.GetField(attr, BindingFlags.Static|BindingFlags.Public);
		object value = null;
		if(null != fi) {
			// Only const fields work here, because GetRawConstantValue throws for a static
			// readonly or ordinary static field.
			value = fi.GetRawConstantValue();
		}
		return value;
	}
	
	/// <summary>
	/// 通过值的名称获取值
	/// 硬件配置可能使用
	/// </summary>
	/// <param name="obj">类名</param>
	/// <param name="v">值</param>
	/// <returns>名称</returns>
	public static string getFieldNameWithValueOf(Type obj, object v) {
		Type t=obj;
		FieldInfo[] fis=t.GetFields(BindingFlags.Static|BindingFlags.Public);
		string key = null;
		foreach(FieldInfo fi in fis) {
			// Every public static field of the type must be const or this throws. Equals also
			// compares boxed types, so int 5 never matches long 5.
			if(fi.GetRawConstantValue().Equals(v)) {
				key = fi.Name;
				break;
			}
		}
		return key;
	}
	
	/// <summary>
	/// 实例化对象
	/// </summary>
	/// <param name="clzName">类名</param>
	/// <returns>对象</returns>
	public static object getObjWithName(String clzName) {
		Type t=Type.GetType(clzName);
		// clzName must resolve through Type.GetType, and the type needs a public parameterless
		// constructor.
		return t.Assembly.CreateInstance(clzName);
	}
	
	/// <summary>
	/// 通过反射获取指定对象的方法
	/// </summary>
	/// <param name="obj">对象</param>
	/// <param name="name">方法名</param>
	/// <param name="param">参数</param>
	public static void callMethodWithName(object obj, String name, params object[] param) {
		MethodInfo[] mis=obj.GetType().GetMethods ();
		foreach(MethodInfo mi in mis) {
			// Overloads are not told apart: the first public method found with this name is
			// invoked and its result is dropped.
			if(mi.Name.Equals(name)) {
				mi.Invoke(obj, param);
				break;
			}
		}
	}
}
