// Stand-in for the host's runtime: the proxies through which a diagram reaches a numeric control by
// reference. Their public properties are what property nodes offer.
using NationalInstruments.PanelRuntime;

namespace NationalInstruments.PanelRuntime
{
    /// <summary>The base of every control proxy.</summary>
    public class ControlReferenceProxy
    {
    }
}

namespace NationalInstruments.Controls.Runtime
{
    public class NumericScaleProxy : ControlReferenceProxy
    {
    }

    public class NumericPointerProxy : ControlReferenceProxy
    {
        public object Value { get; set; }
    }

    public class LinearNumericPointerProxy : NumericPointerProxy
    {
        public NumericScaleProxy Scale { get; set; }
    }

    public class RadialNumericPointerProxy : NumericPointerProxy
    {
    }

    public class NumericTextBoxProxy : ControlReferenceProxy
    {
        public object Value { get; set; }

        public object Interval { get; set; }
    }

    public class NumericTextBoxDoubleProxy : NumericTextBoxProxy
    {
    }

    public class NumericTextBoxSingleProxy : NumericTextBoxProxy
    {
    }

    public class NumericTextBoxInt8Proxy : NumericTextBoxProxy
    {
    }

    public class NumericTextBoxInt16Proxy : NumericTextBoxProxy
    {
    }

    public class NumericTextBoxInt32Proxy : NumericTextBoxProxy
    {
    }

    public class NumericTextBoxInt64Proxy : NumericTextBoxProxy
    {
    }

    public class NumericTextBoxUInt8Proxy : NumericTextBoxProxy
    {
    }

    public class NumericTextBoxUInt16Proxy : NumericTextBoxProxy
    {
    }

    public class NumericTextBoxUInt32Proxy : NumericTextBoxProxy
    {
    }

    public class NumericTextBoxUInt64Proxy : NumericTextBoxProxy
    {
    }

    public class NumericTextBoxNumberProxy : NumericTextBoxProxy
    {
    }
}
