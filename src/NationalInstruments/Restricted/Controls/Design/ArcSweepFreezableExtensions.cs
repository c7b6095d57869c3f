using NationalInstruments.Controls;

namespace NationalInstruments.Restricted.Controls.Design
{
    /// <summary>
    /// Extensions for <see cref="ArcSweep"/> penetrating freezable requirements.
    /// This method forwards calls to the public Freeze method if the value is not null.
    /// Warning! Don't put code that's not appropriate in Freeze into this method.
    /// It it's meant for ensuring a basic safety condition that should apply equally to
    /// values where Freeze also gets called, but that for some reason (not appreciated by you)
    /// can't be frozen (like object stored in properties without property instances which can't
    /// be frozen at the time the enclosing object is created).
    /// </summary>
    public static class ArcSweepFreezableExtensions
    {
        /// <summary>
        /// Safe version of freeze which forwards the call to ArcSweep.Freeze if <paramref name="value"/> is not null.
        /// See remark methods doc.
        /// </summary>
        /// <param name="value">Given value what will be safe frozen it it's not null.</param>
        /// <returns>Given <paramref name="value"/>.</returns>
        public static ArcSweep? SafeFreeze(this ArcSweep? value)
        {
            // Null passes through with no call. A non-null value is frozen and returned as the
            // same instance, so the call can sit inside an expression.
            value.IfNotNull(f => f.Freeze());
            return value;
        }
    }
}
