// Stand-in for JsonFx.Json's member mapping: public instance fields and properties with a setter (of any access), the most derived one for a name.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
	internal class JsonFxMembers : DefaultContractResolver
	{
		public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			ContractResolver = new JsonFxMembers(),
			DateParseHandling = DateParseHandling.None
		};

		protected override List<MemberInfo> GetSerializableMembers(Type objectType)
		{
			List<MemberInfo> members = new List<MemberInfo>();
			HashSet<string> names = new HashSet<string>();
			// a member redeclared with 'new' in a derived class hides the base one
			for (Type t = objectType; t != null; t = t.BaseType)
			{
				foreach (MemberInfo m in t.GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					PropertyInfo p = m as PropertyInfo;
					bool member = m is FieldInfo || (p != null && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0);
					if (member && names.Add(m.Name))
					{
						members.Add(m);
					}
				}
			}
			return members;
		}

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);
			property.Readable = true;
			property.Writable = true;
			// JsonFx let null into a value type member
			if (property.PropertyType.IsValueType && Nullable.GetUnderlyingType(property.PropertyType) == null)
			{
				property.NullValueHandling = NullValueHandling.Ignore;
			}
			return property;
		}
	}
}
