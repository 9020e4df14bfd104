/*
 * Looks up the EnumMember attribute text of an enum value and caches the result per value.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.Serialization;


namespace Dorleren.Omt.Service.Util
{
	public static class EnumStrings
	{
		private static readonly ConcurrentDictionary<Enum, string> EnumStringValues = new ConcurrentDictionary<Enum, string>();

		public static string GetEnumMemberString(this Enum value)
		{
			// A member without the attribute yields null, and that null is cached too.
			return EnumStringValues.GetOrAdd(value, i => i.GetType().GetMember(i.ToString())[0].GetCustomAttribute<EnumMemberAttribute>()?.Value);
		}
	}
}
