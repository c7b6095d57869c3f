// Stands in for the host: an assembly hands the editor the resources it provides (looked up by
// the assembly name and resource prefix its export names).
using System.Resources;

namespace NationalInstruments.Core
{
    /// <summary>Gives the resources of one assembly.</summary>
    public interface IAssemblyResources
    {
        ResourceManager GetResources();
    }
}
