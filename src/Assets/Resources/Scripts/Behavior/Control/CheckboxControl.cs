/*
 * Keeps a row of NGUI checkboxes matching a wanted count, using the scene's template checkbox as
 * the first box and cloning it for the rest, then lays them all out through SortChildren.
 * CreateBox has to run before SetCheckbox, which checks one box by a 1-based index. m_boxList is
 * the shared state, holding the template and every clone in index order.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckboxControl : MonoBehaviour {
	
	public UICheckbox m_checkbox;
	public int m_iWight = 20;
	/// <summary>
	/// Boxes now shown, in order. Once any box exists, entry 0 is m_checkbox itself, so the list
	/// length is the displayed count.
	/// </summary>
	private List<UICheckbox> m_boxList = new List<UICheckbox>();
	
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Grows or shrinks the row to iCount boxes, then re-lays out every box kept. Example: going
	/// from 2 to 5 clones boxes named 002, 003 and 004; going from 5 to 2 removes entries 4, 3 and
	/// 2.
	/// </summary>
	public void CreateBox(int iCount)
	{
		// An unchanged count returns before any layout work.
		if (iCount == m_boxList.Count) {
			return;
		}

		List<Transform> childList = new List<Transform>();

		//创建
		if (iCount > m_boxList.Count) {
			Transform other = m_checkbox.transform;
			Transform obj = null;
			UICheckbox cb = null;
			// An empty list makes the template itself box 000. It is activated first because the
			// clones below copy it.
			if( m_boxList.Count == 0 ){
				m_checkbox.gameObject.SetActive(true);
				other.name = m_boxList.Count.ToString().PadLeft(3, '0');
				m_boxList.Add(m_checkbox);
			}
			foreach (UICheckbox ii in m_boxList) {
				childList.Add(ii.transform);
			}
			// Set on the template before cloning, so the clones made below copy an unchecked
			// start.
			m_checkbox.startsChecked = false;
			for(int ii=m_boxList.Count; ii<iCount; ii++){
				obj = Instantiate(other) as Transform;
				obj.parent = transform;
				obj.localScale = Vector3.one;
				obj.localPosition = Vector3.zero;
				// Zero-padded names such as 007 keep name order the same as index order.
				obj.name = ii.ToString().PadLeft(3, '0');
				cb = obj.GetComponent<UICheckbox>();
				childList.Add(obj);
				m_boxList.Add(cb);
			}
		}
		//删除
		else{
			UICheckbox cb = null;
			int maxCount = m_boxList.Count;
			// Walks down from the last box. The template is only hidden, so it can be reused when
			// the row grows again; clones are destroyed.
			for(int ii=maxCount; ii>iCount; ii--){
				cb = m_boxList[ii-1];
				if (cb == m_checkbox) cb.gameObject.SetActive(false);
				else Destroy(cb.gameObject);
			}
			// Drops the same tail entries from the list after their objects were handled.
			m_boxList.RemoveRange(iCount, m_boxList.Count-iCount);
			foreach (UICheckbox ii in m_boxList) {
				childList.Add(ii.transform);
			}
		}

		SortChildren.Sort (childList, m_iWight, m_iWight, 1, 100, SortChildren.Side.Center, false);
	}

	/// <summary>
	/// iIndex is 1-based, so 1 checks the first box. Values above the count are ignored. Other
	/// boxes are not unchecked here.
	/// </summary>
	public void SetCheckbox(int iIndex){
		if (iIndex > m_boxList.Count) {
			return;
		}
		m_boxList[iIndex-1].isChecked = true;
	}
}
