/*
 * Contracts for JsonFx serialization: readers and writers keyed by content type, providers that
 * find one from a header or an extension, a hook for types that read and write their own JSON, and
 * a typed write callback.
 */
using System;
using System.IO;
using System.Text;

namespace JsonFx
{
	public interface IDataReader
	{
		string ContentType { get; }
		object Deserialize(TextReader input, Type data);
	}

	public interface IDataReaderProvider
	{
		IDataReader Find(string contentTypeHeader);
	}

	public interface IDataWriter
	{
		Encoding ContentEncoding { get; }
		string ContentType { get; }
		string FileExtension { get; }
		void Serialize(TextWriter output, object data);
	}

	public interface IDataWriterProvider
	{
		IDataWriter DefaultDataWriter { get; }
		IDataWriter Find(string extension);
		IDataWriter Find(string acceptHeader, string contentTypeHeader);
	}

	public interface IJsonSerializable
	{
		void ReadJson(JsonReader reader);
		void WriteJson(JsonWriter writer);
	}

	public delegate void WriteDelegate<T>(JsonWriter writer, T value);
}
