/*
 * Abstract base: each parser declares one main command and the sub-commands it handles.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class EventParser : MonoBehaviour
{
    public abstract CMD_GAME MainMessage { get; }

    public abstract List<CMD_GAME> listSubMessages { get; }
}
