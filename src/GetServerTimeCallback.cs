/*
 * Value passed to a server-time callback: a success flag, a status, and the server time.
 */
using System;

[Serializable]
public struct GetServerTimeCallback
{
    public bool isSuccessful;
    public ERequestResult reqResult;
    public DateTime serverDateTime;
}
