/*
 * Declares callback signatures: parameterless handlers, handlers that receive a GameObject, and
 * one that receives a MyPopupList.
 */
using UnityEngine;

public delegate void MoveEndCB();

public delegate void MoveEndMsg();

public delegate void OnAnimationEnd(GameObject go);

public delegate void OnEffectEnd();

internal delegate void OnFinish(GameObject go);

public delegate void OnTimeEnd();

public delegate void PopupListInit(MyPopupList popuplist);

public delegate void TargetFun();
