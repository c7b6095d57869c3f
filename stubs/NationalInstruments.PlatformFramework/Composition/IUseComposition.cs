// Stand-in for the host: a part that is handed the composition host it was created by.
namespace NationalInstruments.Composition
{
    public interface IUseComposition
    {
        ICompositionHost Host { get; set; }
    }
}
