/*
 * Reuses CommonControl unchanged under another class name.
 */
using UnityEngine;

public class IPhoneSDKControl : CommonControl
{

}
