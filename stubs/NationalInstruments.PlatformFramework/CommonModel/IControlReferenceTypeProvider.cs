// Stand-in for the host: what supplies the control reference types to event data factories.
namespace NationalInstruments.CommonModel
{
    public interface IControlReferenceTypeProvider
    {
    }
}
