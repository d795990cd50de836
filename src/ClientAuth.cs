/// <summary>
/// Marker of the client authentication backend, named by [Backend(typeof(ClientAuth))] on the
/// messages it answers with.
/// </summary>
public static class ClientAuth
{
}
