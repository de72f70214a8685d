using UnityEngine;

//回调函数相关的委托
public delegate void TurntableEndFun();
