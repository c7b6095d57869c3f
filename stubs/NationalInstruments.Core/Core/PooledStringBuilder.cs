// Stand-in for the host's NationalInstruments.Core: a disposable wrapper around a StringBuilder.
using System;
using System.Text;

namespace NationalInstruments.Core
{
    /// <summary>A StringBuilder handed out for one use; Dispose hands it back.</summary>
    public sealed class PooledStringBuilder : IDisposable
    {
        [ThreadStatic]
        private static StringBuilder _cached;

        private PooledStringBuilder(StringBuilder builder)
        {
            Builder = builder;
        }

        public StringBuilder Builder { get; private set; }

        public static PooledStringBuilder GetInstance()
        {
            var builder = _cached ?? new StringBuilder();
            _cached = null;
            builder.Clear();
            return new PooledStringBuilder(builder);
        }

        public PooledStringBuilder Append(char value)
        {
            Builder.Append(value);
            return this;
        }

        public override string ToString() => Builder.ToString();

        public void Dispose()
        {
            if (Builder != null)
            {
                _cached = Builder;
                Builder = null;
            }
        }
    }
}
