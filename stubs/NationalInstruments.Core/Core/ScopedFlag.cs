// Stand-in for the host: a flag that is set for the life of a using block.
using System;

namespace NationalInstruments.Core
{
    public sealed class ScopedFlag
    {
        private int _count;

        public ScopedFlag(string description)
        {
            Description = description;
        }

        public string Description { get; }

        public bool IsSet => _count > 0;

        /// <summary>Sets the flag for <paramref name="reason"/> until the result is disposed.</summary>
        public IDisposable SetFlag(string reason, int id = 0) => SetFlag();

        /// <summary>Sets the flag (it may already be set) until the result is disposed.</summary>
        public IDisposable TrySetFlag(string reason, int id = 0) => SetFlag();

        public IDisposable SetFlag()
        {
            _count++;
            return new Reset(this);
        }

        private sealed class Reset : IDisposable
        {
            private ScopedFlag _flag;

            public Reset(ScopedFlag flag)
            {
                _flag = flag;
            }

            public void Dispose()
            {
                if (_flag != null)
                {
                    _flag._count--;
                    _flag = null;
                }
            }
        }
    }
}
