// Stands in for the host: reflection helpers used when XAML is generated.
using System;

namespace NationalInstruments.Core
{
    public static class ReflectionHelpers
    {
        /// <summary>The XAML namespace that names the CLR namespace and assembly of <paramref name="type"/>.</summary>
        public static string GetXmlnsFromType(this Type type) => "clr-namespace:" + type.Namespace + ";assembly=" + type.Assembly.GetName().Name;
    }
}
