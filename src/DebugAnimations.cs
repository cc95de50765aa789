using UnityEngine;

[System.Serializable]
public class DebugAnimations : MonoBehaviour
{
    public GameObject[] debugObjects;               // The objects to display stats for
    public string[] debugObjectNames;               // Names of debug objects - optional but useful for debugging
    public Rect boxRect = new Rect(20, 20, 250, 250);   // Rect used for box
    public Rect labelRect = new Rect(20, 280, 50, 30);  // Rect for timeScale label
    public Rect sliderRect = new Rect(70, 280, 120, 15);// Rect for timeScale slider
    public bool enable = false;                     // Toggle so we can easily disable debug from Inspector, or not show it in a built version
                                                    // Useful If you want to plug this script into your game for testing purposes, then
                                                    // simply disable it when you're ready to release the game.

    private AnimationState stateRef;                // Reference to AnimationState, used for debugging
    private AnimationClip clipRef;                  // Reference to AnimationClip, used for debugging
    private string debugText;                       // Tracks Stats, assigned to Box.text
    public GUISkin myGUISkin;                       // Custom skin

    void Start()
    {
        // Whatever was assigned in the Inspector is discarded here, so only the object this script
        // sits on is ever listed.
        debugObjects = new GameObject[1];           // Replace debugObjects with one element (containing a reference to the gameObject this script is attached to)
        debugObjects[0] = this.gameObject;          // Our element 0 is this.gameObject, so the stats will show for the gameObject this script is attached to 
    }

    void OnGUI()
    {
        if (enable)
        {
            GUI.skin = myGUISkin;
            float animationWeight = 0;
            float animationSpeed = 0;
            float animationTime = 0;
            string animationName = null;
            WrapMode wrapMode = default(WrapMode);
            
            // OnGUI can run several times per frame, so the text is rebuilt from scratch on every
            // call.
            debugText = string.Empty;               // clear debugText to make sure we have no leftover info from previous frame

            for (var i = 0; i < debugObjects.Length; i++)
            {
                // Names are matched to objects by index; a missing, null-free but shorter array,
                // or an empty entry falls back to "Object i".
                if ((debugObjectNames.Length > i) && (!string.IsNullOrEmpty(debugObjectNames[i])))
                    debugText += debugObjectNames[i] + ":\n";
                else
                    debugText += "Object " + i + ":\n";

                Animation animation = debugObjects[i].GetComponent<Animation>();
                // Objects without an Animation component still get a heading line but no stats.
                if (animation == null)
                    continue;

                foreach (AnimationState state in animation)
                {
                    if (debugObjects[i].GetComponent<Animation>().IsPlaying(state.name))
                    {

                    }
                }
            }

            GUI.Box(boxRect, debugText);            // Create a nice big box and display all stats
            GUI.Label(labelRect, "Timescale");      // Display a small label

            // The slider writes straight to the global Time.timeScale every GUI pass while
            // enabled, so it affects the whole game; the range 0 to 1 means time can be paused or
            // slowed but never sped up.
            Time.timeScale = GUI.HorizontalSlider(sliderRect, Time.timeScale, 0.0F, 1.0F);
        }
    }
}
