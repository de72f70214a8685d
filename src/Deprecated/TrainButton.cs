/*
 * Looks up the pet field for its int data and passes that field's grade, with an empty tip, to the
 * grade lock.
 */
using UnityEngine;

public class TrainButton : Obj<int> 
{
	public GradeLock m_gradeLock;

    private G_PetField m_petField = new G_PetField();


	public override void Init ( int data )
	{
		base.Init ( data );

		ScriptInfo.GetPetField ( data, ref m_petField );

		string tip = string.Empty;
        m_gradeLock.SetOpenGrade((int)m_petField.iGrade, tip);
	} 
}
