// Stand-in for the host: how ready the code behind a feature toggle is.
namespace NationalInstruments.Common
{
    public enum CodeReadiness
    {
        Incomplete,
        Experimental,
        NextRelease,
        Release
    }
}
