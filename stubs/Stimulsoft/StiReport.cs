// Stand-in for Stimulsoft.Report.StiReport of the Stimulsoft Reports engine, a commercial
// report renderer that is not rebuilt here. EvroLor's Bericht only creates the object, so a
// plain class is all it gets; it renders nothing.
namespace Stimulsoft.Report
{
    public class StiReport
    {
    }
}
