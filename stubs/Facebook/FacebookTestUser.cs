// Stands in for the Facebook SDK for Unity: the one local test user that the stand-in logs in as
// (no friends, no picture of its own: Graph answers a blank silhouette).
internal static class FacebookTestUser
{
    public const string Id = "100000000000001";
    public const string FirstName = "Local";
    public const string LastName = "Tester";
    public const string Name = FirstName + " " + LastName;
}
