/*
 * A behaviour with no members that only marks its object by type.
 */
using UnityEngine;

public class BtTabBattleSave : MonoBehaviour 
{
}
