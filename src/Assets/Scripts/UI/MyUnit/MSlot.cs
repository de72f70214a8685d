/*
 * Holds the delegate types and the drag fields shared by slot components.
 */
using UnityEngine;

public class MSlot : Unit {

	public delegate	void	DelegateAdded( MonoBehaviour obj );
	public delegate void	DelegateCreated( MSlot slot );

	// 拖动效果
	protected internal UIDragObject dragObj;
	protected internal Vector3 ObjPosition = Vector3.zero;
}
