// Stand-in for the host's runtime serialization: an enumeration written as its member name.
using System;

namespace NationalInstruments.RuntimeSerialization
{
    public class EnumSerializer<T> where T : struct, Enum
    {
        public virtual string Serialize(T value) => value.ToString();

        public virtual T Deserialize(string text) => Enum.Parse<T>(text);

        public virtual string ConvertToString(T value) => Serialize(value);

        public virtual T ConvertFromString(string value) => Deserialize(value);
    }
}
