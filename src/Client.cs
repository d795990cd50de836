/// <summary>
/// Marker of the game client's backend, named by [Backend(typeof(Client))] on the messages it
/// answers with.
/// </summary>
public static class Client
{
}
