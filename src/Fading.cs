using UnityEngine;

/// <summary>
/// Draws a full-screen texture with IMGUI and fades its alpha in or out.
/// </summary>
public class Fading : MonoBehaviour
{

    public float fadeSpeed = 0.8f;
    public Texture2D fadeOutTexture;        
    private int drawDepth = -1000;          
    private float alpha = 1.0f;              
    private int fadeDir = -1;               

    void OnGUI()
    {
        // At fadeSpeed 0.8, a full fade from 1 to 0 takes about 1.25 seconds; the clamp keeps
        // alpha in 0 to 1. OnGUI runs once per GUI event, so alpha moves on the repaint alone.
        if (Event.current.type == EventType.Repaint)
        {
            alpha += fadeDir * fadeSpeed * Time.deltaTime;
        }
        alpha = Mathf.Clamp01(alpha);

        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
        // A very low depth keeps the fade texture drawn over other GUI.
        GUI.depth = drawDepth;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
    }

    /// <summary>
    /// direction is 1 to fade to opaque and -1 to fade to clear; the returned duration of a full
    /// fade is used by callers as the wait time in seconds.
    /// </summary>
    public float BeginFade(int direction)
    {
        fadeDir = direction;
        return (1 / fadeSpeed);
    }

    void OnLevelWasLoaded()
    {
        // Each newly loaded scene starts by fading from opaque back to clear.
        BeginFade(-1);
    }
}
