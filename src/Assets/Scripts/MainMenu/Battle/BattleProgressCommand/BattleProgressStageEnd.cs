/*
 * An empty stage-end step: Init and Progress do nothing, so it never calls EndProgress.
 */
using System;

public class BattleProgressStageEnd : BattleProgressBase
{
	public BattleProgressStageEnd(){}
	
	public void Init()
	{
	}
	
	public void Progress()
	{
	}
}
