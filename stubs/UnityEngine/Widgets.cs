// Stand-in for the eyes and fingers on NGUI's widgets: reads and sets their members by name, as the console's dump and type need (UnityEngine)
using System;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	internal static class Widgets
	{
		const BindingFlags Public = BindingFlags.Instance | BindingFlags.Public;

		static bool TryGet(object o, string name, out object value)
		{
			value = null;
			try
			{
				PropertyInfo p = o.GetType().GetProperty(name, Public);
				if (p != null && p.GetIndexParameters().Length == 0) { value = p.GetValue(o); return true; }
				FieldInfo f = o.GetType().GetField(name, Public);
				if (f != null) { value = f.GetValue(o); return true; }
			}
			catch (Exception) { }
			return false;
		}

		internal static void Set(object o, string name, object value)
		{
			PropertyInfo p = o.GetType().GetProperty(name, Public);
			if (p != null && p.CanWrite) { p.SetValue(o, value); return; }
			FieldInfo f = o.GetType().GetField(name, Public);
			if (f != null) f.SetValue(o, value);
		}

		// label text, input value, sprite name, checkbox state, texture
		internal static void Describe(Component c, StringBuilder sb)
		{
			object v;
			if (TryGet(c, "text", out v) && v is string)
				sb.Append(c.GetType().Name.EndsWith("Input") ? " input=\"" : " text=\"").Append(v).Append('"');
			if (TryGet(c, "spriteName", out v) && v is string && (string)v != "") sb.Append(" sprite=").Append(v);
			if (TryGet(c, "isChecked", out v) && v is bool) sb.Append(" checked=").Append((bool)v ? "true" : "false");
			if (c is AudioSource && ((AudioSource)c).playing) sb.Append(" playing=").Append(((AudioSource)c).clip.name);
			if (TryGet(c, "mainTexture", out v) && v is Texture && (Texture)v)
				sb.Append(" texture=").Append(((Texture)v).name).Append('(').Append(((Texture)v).width).Append('x').Append(((Texture)v).height).Append(')');
		}
	}
}
