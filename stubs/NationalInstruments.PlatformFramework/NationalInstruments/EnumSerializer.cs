// Stand-in for the host: the base of the converters between an enum and its NI type (by name).
using System;

namespace NationalInstruments.RuntimeSerialization
{
    public class EnumSerializer<T> where T : struct, Enum
    {
        public virtual string Serialize(T value) => value.ToString();

        public virtual T Deserialize(string text) => (T)Enum.Parse(typeof(T), text);
    }
}
