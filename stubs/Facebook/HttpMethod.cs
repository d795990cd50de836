// Stands in for the Facebook SDK for Unity: the HTTP method of a Graph call.
namespace Facebook
{
    public enum HttpMethod
    {
        GET
    }
}
