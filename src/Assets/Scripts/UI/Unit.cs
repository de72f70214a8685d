/*
 * Base behaviour for selectable UI cells. Static fields shared by every unit hold a temporary
 * sub-panel (goTemp), the object being dragged, and the one pressed unit. Each unit's child named
 * Bg supplies the key for its skin: the Bg sprite name is looked up in dictSkin to get normal,
 * toggle and disable sprites, and the result is cached on the first Toggle or Enable. Toggle(true)
 * releases the previously pressed unit before marking this one. OnDestroy clears the pressed slot
 * so it never points at a destroyed unit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Unit : MonoBehaviour, IComparable
{
	public class STToggleSkin
	{
		public string normal;

		public string toggle;

		public string disable;

		public STToggleSkin(string n, string t, string d)
		{
			this.normal = n;
			this.toggle = t;
			this.disable = d;
		}
	}

	/// <summary>
	/// The keys are Bg sprite names, and each value is a boxed STToggleSkin.
	/// </summary>
	protected static Dictionary<string, object> dictSkin;

	private static GameObject mTemp;

	private static GameObject mDragging;

	private static Unit mPressed;

	protected Unit.STToggleSkin skin;

	private Transform mTrans;

	private UISprite mBack;

	public static GameObject goTemp
	{
		get
		{
			return Unit.mTemp;
		}
		set
		{
			Unit.mTemp = value;
		}
	}

	public static GameObject goDragging
	{
		get
		{
			return Unit.mDragging;
		}
		protected set
		{
			Unit.mDragging = value;
		}
	}

	/// <summary>
	/// These virtual wrappers let subclasses redirect drag and press tracking; the base versions
	/// share one static slot.
	/// </summary>
	public virtual GameObject GetDragging
	{
		get
		{
			return Unit.goDragging;
		}
		protected set
		{
			Unit.goDragging = value;
		}
	}

	public static Unit goPressed
	{
		get
		{
			return Unit.mPressed;
		}
		protected set
		{
			Unit.mPressed = value;
		}
	}

	public virtual Unit GetPressed
	{
		get
		{
			return Unit.goPressed;
		}
		protected set
		{
			Unit.goPressed = value;
		}
	}

	public Transform cachedTransform
	{
		get
		{
			if (this.mTrans == null)
			{
				this.mTrans = base.transform;
			}
			return this.mTrans;
		}
	}

	public Unit.STToggleSkin Skin
	{
		get
		{
			return this.skin;
		}
	}

	public UISprite Back
	{
		get
		{
			// Bg is looked up on first use, and a unit without that child fails here.
			if (!this.mBack)
			{
				this.mBack = this.cachedTransform.Find("Bg").GetComponent<UISprite>();
			}
			return this.mBack;
		}
	}

	static Unit()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("win_beibaoge", new Unit.STToggleSkin("win_beibaoge", "win_beibaoge2", string.Empty));
		dictionary.Add("win_wenzhangdi1", new Unit.STToggleSkin("win_wenzhangdi1", "win_wenzhangdi21", string.Empty));
		dictionary.Add("win_dikuang", new Unit.STToggleSkin("win_dikuang", "win_dikuang2", string.Empty));
		dictionary.Add("win_xiaokuang", new Unit.STToggleSkin("win_xiaokuang", "win_huangtiao", string.Empty));
		dictionary.Add("win_shurukuang", new Unit.STToggleSkin("win_shurukuang", "win_huangtiao", string.Empty));
		// An empty normal sprite means the background fades out when the unit is not toggled.
		dictionary.Add("bt_anniu", new Unit.STToggleSkin(string.Empty, "win_xuanzhong", string.Empty));
		dictionary.Add("win_wupingdi1", new Unit.STToggleSkin("win_wupingdi1", "win_wupingdi1", string.Empty));
		Unit.dictSkin = dictionary;
		Unit.mTemp = null;
	}

	internal void setDragging(GameObject go)
	{
		this.GetDragging = go;
	}

	protected virtual void OnDestroy()
	{
		if (this.GetPressed == this)
		{
			this.GetPressed = null;
		}
	}

	public virtual int CompareTo(object obj)
	{
		// Returns 0 for every pair, so units compare equal unless a subclass overrides this.
		return 0;
	}

	protected virtual void OnSelect(bool bSelect)
	{
		// On deselect, hides the tip unless the last hit object lies inside a BaseTip.
		if (!bSelect && NGUITools.FindInParents<BaseTip>(UICamera.lastHit.collider.gameObject) == null)
		{
			BaseTip.Hide(Unit.goTemp);
		}
	}

	public virtual void Toggle(bool bToggle)
	{
		object obj = null;
		// The skin is resolved from the current Bg sprite, so it must still show a key. For
		// example, "win_beibaoge" resolves, but "win_beibaoge2" logs an error and returns.
		if (this.skin == null)
		{
			if (!Unit.dictSkin.TryGetValue(this.Back.spriteName, out obj))
			{
				Debug.LogError("Null Skin!");
				return;
			}
			this.skin = (Unit.STToggleSkin)obj;
		}
		if (bToggle)
		{
			// Toggling the unit that is already pressed changes nothing. Otherwise the previous
			// unit is released first, so at most one unit is pressed.
			if (this.GetPressed != this)
			{
				if (this.GetPressed != null)
				{
					this.GetPressed.Toggle(false);
				}
				// A background showing a non-empty disable sprite keeps it; when disable is empty
				// the condition is always true.
				if (this.Back.spriteName != this.skin.disable || string.IsNullOrEmpty(this.skin.disable))
				{
					this.Back.spriteName = this.skin.toggle;
				}
				this.GetPressed = this;
			}
		}
		else
		{
			if (this.Back.spriteName != this.skin.disable || string.IsNullOrEmpty(this.skin.disable))
			{
				this.Back.spriteName = this.skin.normal;
			}
			if (this.GetPressed == this)
			{
				this.GetPressed = null;
			}
		}
		// Tweens only active backgrounds: an empty sprite is set to alpha 0 at once, otherwise it
		// fades to 1 over 0.5 s and is resized to the sprite's native size.
		if (this.Back.gameObject.activeInHierarchy)
		{
			if (string.IsNullOrEmpty(this.Back.spriteName))
			{
				TweenAlpha.Begin(this.Back.gameObject, 0f, 0f);
			}
			else
			{
				TweenAlpha.Begin(this.Back.gameObject, 0.5f, 1f);
				this.Back.MakePixelPerfect();
			}
		}
	}

	public virtual void Enable(bool bEnable)
	{
		object obj = null;
		if (this.skin == null && !Unit.dictSkin.TryGetValue(this.Back.spriteName, out obj))
		{
			Debug.LogError("Null Skin!");
			return;
		}
		if (this.skin == null)
		{
			this.skin = (Unit.STToggleSkin)obj;
		}
		if (bEnable)
		{
			this.Back.spriteName = this.skin.normal;
		}
		else if (!string.IsNullOrEmpty(this.skin.disable))
		{
			this.Back.spriteName = this.skin.disable;
		}
		if (string.IsNullOrEmpty(this.Back.spriteName))
		{
			this.Back.alpha = 0f;
		}
		else
		{
			this.Back.MakePixelPerfect();
		}
	}

	public static GameObject CreateSubPanel(GameObject parent)
	{
		// Destroys the previous temporary panel first, so only one exists. The new panel is named
		// pnUnit and moved to local z -50 with x and y kept.
		UnityEngine.Object.Destroy(Unit.goTemp);
		Unit.goTemp = NGUITools.AddChild<UIPanel>(parent).gameObject;
		Unit.goTemp.name = "pnUnit";
		Unit.goTemp.transform.localPosition = new Vector3(Unit.goTemp.transform.localPosition.x, Unit.goTemp.transform.localPosition.y, -50f);
		return Unit.goTemp;
	}
}
