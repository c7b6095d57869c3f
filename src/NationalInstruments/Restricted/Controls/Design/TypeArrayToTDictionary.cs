#nullable disable
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;

namespace NationalInstruments.Restricted.Controls.Design
{
    using System.Runtime.Serialization;
    using NationalInstruments.DataTypes;

    /// <summary>
    /// A dictionary of type array to value, where the key is the hashcode of contents in the type array
    /// </summary>
    /// <typeparam name="T">Type of value to be stored in dictionary</typeparam>
    [Serializable]
    public class TypeArrayToTDictionary<T> : Dictionary<NIType[], T>
    {
        /// <summary>
        /// Constructs an empty instance of the object
        /// </summary>
        public TypeArrayToTDictionary()
            : base(new TypeArrayComparer())
        {
        }

        /// <summary>
        /// Constructs an instance of the object from the serialization information
        /// </summary>
        /// <param name="info">Serialization information</param>
        /// <param name="context">Streaming context</param>
        protected TypeArrayToTDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Keys match by element sequence, not array reference, so two separate arrays holding the
        /// same types in the same order find the same entry.
        /// </summary>
        [Serializable]
        private sealed class TypeArrayComparer : IEqualityComparer<NIType[]>
        {
            public bool Equals(NIType[] x, NIType[] y)
            {
                return x.SequenceEqual(y);
            }

            public int GetHashCode(NIType[] obj)
            {
                // The hash is the sum of the element hashes, so order does not change it: [A, B]
                // and [B, A] hash alike but stay separate keys under SequenceEqual. An empty array
                // hashes to 0.
                int hashcode = 0;
                foreach (NIType type in obj)
                {
                    hashcode += type.GetHashCode();
                }

                return hashcode;
            }
        }
    }
}
