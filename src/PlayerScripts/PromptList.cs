using UnityEngine;

public class PromptList : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        // The static panel reference is cleared before prompts are removed, so nothing points at
        // the destroyed panel.
        GuidePrompt.PromptPanel = null;
        GuidePrompt.RemoveAll();
    }
}
