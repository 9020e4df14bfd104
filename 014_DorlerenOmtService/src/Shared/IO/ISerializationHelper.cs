/*
 * Serializes objects to files and reads them back; knownTypes has no default only on Deserialize.
 */
namespace Dorleren.Omt.Service.Shared.IO
{
	using System;
	using System.Collections.Generic;

	public interface ISerializationHelper
	{
		void Serialize<T>(T item, string fileName, List<Type> knownTypes = null);
		T Deserialize<T>(string fileName, List<Type> knownTypes);
		bool TryDeserialize<T>(string fileName, out T result, List<Type> knownTypes = null);
	}
}
