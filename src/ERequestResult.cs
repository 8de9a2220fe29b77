/// <summary>
/// Status codes a server-time request reports to its callback.
/// </summary>
public enum ERequestResult
{
    Successful,
    RequestFailed,
    UserNotExist,
    WebServiceError,
    NoNetwork
}
