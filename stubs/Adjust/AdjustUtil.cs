// Stands in for the Adjust SDK for Unity (com.adjust.sdk.AdjustUtil): its settings enums.
namespace com.adjust.sdk
{
    public static class AdjustUtil
    {
        public enum AdjustEnvironment
        {
            Sandbox,
            Production
        }

        public enum LogLevel
        {
            Info
        }
    }
}
