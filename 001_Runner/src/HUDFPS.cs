/*
 * Shows a frames-per-second readout in the attached GUIText. Per-frame rates are averaged over
 * updateInterval seconds, and the text is tinted by the result.
 */
using UnityEngine;
 
public class HUDFPS : MonoBehaviour 
{
    public float updateInterval = 0.5f;
 
    private float fpsAccumulated;
    private int frames;
    private float timeLeft;
 
    void Start()
    {
        // Without a GUIText the script disables itself, so Update never runs.
        if (!guiText)
        {
            Debug.Log("HUDFPS Script needs a GUIText component!");
            enabled = false;
            return;
        }
        timeLeft = updateInterval;
    }
 
    void Update()
    {
        timeLeft -= Time.deltaTime;
        // Adds timeScale divided by deltaTime. For example, deltaTime 0.02 at scale 1 adds 50, and
        // a time scale of 0.5 halves what is reported.
        fpsAccumulated += Time.timeScale / Time.deltaTime;
        ++frames;
 
        if(timeLeft <= 0.0)
        {
            // This is the mean of the per-frame rates, not frames divided by elapsed time.
            float fps = fpsAccumulated / frames;
            guiText.text = System.String.Format("{0:F2} FPS", fps);
 
            // Below 10 is red, 10 up to but not including 30 is yellow, and 30 or more is green.
            if(fps < 10f)
            {
                guiText.material.color = Color.red;
            }
            else
            {
                if(fps < 30f)
                {
                    guiText.material.color = Color.yellow;
                }
                else
                {
                    guiText.material.color = Color.green;
                }
            }
            timeLeft = updateInterval;
            fpsAccumulated = 0f;
            frames = 0;
        }
    }
}
