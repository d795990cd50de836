// Stands in for the maker's platform SDK (LCD): one analytics event as LCDSDK.ReportEvent got it.
namespace LCD
{
    public class LCDAnalyticsEvent
    {
        public readonly string evcl;
        public readonly string evId;
        public readonly string evDetail;
        public readonly string payload;
        public readonly string state;

        public LCDAnalyticsEvent(string evcl, string evId, string evDetail, string payload, string state)
        {
            this.evcl = evcl;
            this.evId = evId;
            this.evDetail = evDetail;
            this.payload = payload;
            this.state = state;
        }
    }
}
