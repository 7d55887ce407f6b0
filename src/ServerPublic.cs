/// <summary>
/// Holds the shared server token constant that server registration messages use as their default
/// token.
/// </summary>
public class ServerPublic
{
    public const string serverToken = "SERVER_TOKEN_PLACEHOLDER";
}
