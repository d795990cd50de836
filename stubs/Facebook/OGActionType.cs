// Stands in for the Facebook SDK for Unity: the Open Graph action of an app request. src/ only
// passes the field's default value on, so no member is named here.
namespace Facebook
{
    public enum OGActionType
    {
    }
}
