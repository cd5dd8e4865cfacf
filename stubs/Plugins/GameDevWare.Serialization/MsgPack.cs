// Stands in for MsgPack of GameDevWare.Serialization (the "Json & MessagePack Serialization" asset):
// a facade over the MessagePack package. Objects are maps keyed by field name, base-class fields
// included; unknown keys are skipped on read. The type name is never written, so the options
// change nothing.
using System;
using System.IO;
using MessagePack;
using MessagePack.Resolvers;

namespace GameDevWare.Serialization
{
    [Flags]
    public enum SerializationOptions
    {
        None = 0,
        SuppressTypeInformation = 1
    }

    public static class MsgPack
    {
        static readonly MessagePackSerializerOptions Options =
            MessagePackSerializerOptions.Standard.WithResolver(ContractlessStandardResolver.Instance);

        public static void Serialize(object value, Stream stream)
        {
            // The value's own type is written: requests are handed over as their base class.
            MessagePackSerializer.Serialize(value == null ? typeof(object) : value.GetType(), stream, value, Options);
        }

        public static void Serialize(object value, Stream stream, SerializationOptions options)
        {
            Serialize(value, stream);
        }

        public static void Serialize(object value, Stream stream, bool suppressTypeInformation)
        {
            Serialize(value, stream);
        }

        // One value is read; whatever follows it in the stream (the zero tail of a
        // MemoryStream.GetBuffer() copy) is left unread.
        public static T Deserialize<T>(Stream stream)
        {
            return MessagePackSerializer.Deserialize<T>(stream, Options);
        }

        public static object Deserialize(Type type, Stream stream)
        {
            return MessagePackSerializer.Deserialize(type, stream, Options);
        }
    }
}
