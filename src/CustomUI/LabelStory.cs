using UnityEngine;

public class LabelStory : MonoBehaviour {

    public enum StoryState
    {
        NULL,
        Playing,
        Stop,
        End
    }
	public UILabel labelText;
	public int numCount;
	public StoryState state;
    private float timeDelay = 0f;

    public string text = string.Empty;
    public float delay = 0.1f;
    
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	switch(state)
		{
	case StoryState.Playing:
			timeDelay += Time.deltaTime;
			if(timeDelay >= delay)
			{
                int nLen = labelText.text.Length;
                if (nLen >= text.Length)
                {
                    state = StoryState.End;
                    break;
                }

                string szText = text;
                if (szText[nLen] == '[')
                {
                    if (szText[nLen + 2] == ']')
                    {
                        nLen += 2;
                    }
                    else if (szText[nLen + 7] == ']')
                    {
                        nLen += 7;
                    }
                    
                    
                }

                nLen++;
                string sz = szText.Substring(0, nLen);
                       
                labelText.text = sz;
                timeDelay = 0;
			}
			break;
	}
	}

	public void SetText(string txt , float spacingTime=0.05f)
	{
		labelText.text = string.Empty;
		text = txt;
		delay = spacingTime;
        state = StoryState.Playing;
		timeDelay = 0.0f;
		numCount = 0;
	}

	public void DisplayText()
	{
		labelText.text = text;
		state = StoryState.End;
	}

	public bool IsEnd()
	{
		return state == StoryState.End ? true : false;
	}
	public void Stop()
	{
		state = StoryState.Stop;
	}
	public void Resume()
	{
		state = StoryState.Playing;
	}
}
