/*
 * Declares TypeItem, an empty subclass of Obj over ItemGroupID.
 */
using UnityEngine;

public class TypeItem : Obj<ItemGroupID>
{
}
