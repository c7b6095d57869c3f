// Stand-in for the host: the types the numeric editor view models (gauge, meter, tank, range
// limits and divisions, scales, numeric text) take from the host. A namespace they only import
// holds one empty marker class so that the using directive resolves.
using System;

namespace NationalInstruments.Controls.Properties
{
    public static class NamespaceMarker
    {
    }
}
