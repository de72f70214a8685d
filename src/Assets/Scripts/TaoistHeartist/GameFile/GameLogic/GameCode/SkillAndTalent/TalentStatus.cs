/*
 * Defines three talent status codes: activated 0, activatable 1, inactive 2.
 */
using UnityEngine;

public class TALENT_STATUS
{
    public const int TALENT_ACTIVATED = 0;//已激活
    public const int TALENT_ACTIVATABLE = 1;//可激活
    public const int TALENT_UNACTIVED = 2;//未激活
}
