// Stands in for the Facebook SDK for Unity: names of the predefined app events.
namespace Facebook
{
    public static class FBAppEventName
    {
        public const string ActivatedApp = "fb_mobile_activate_app";
    }
}
