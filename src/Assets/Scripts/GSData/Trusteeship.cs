/// <summary>
/// 托管状态
/// </summary>
public enum TrusteeshipState
{
    /// <summary>
    /// START is the zero value, so an unset state defaults to START, not NULL.
    /// </summary>
    START,
    PLAYING,
    END,
    STOP,
    CANCLE,
    NULL,
    WAIT
}
