/*
 * Scrubs the Picture Rotation clip by swipe. delta.x accumulates into time, which wraps into 0-1
 * (-0.25 becomes 0.75), and speed 0 holds the clip at that frame.
 */
using UnityEngine;

public class PictureRotator : Swipe
{
    float time;

    public override bool SwipeInProcess(Vector2 delta)
    {
        time += delta.x;

        while (time < 0f) { time += 1f; }
        while (time > 1f) { time -= 1f; }
        
        
        GetComponent<Animation>()["Picture Rotation"].enabled = true;
        GetComponent<Animation>()["Picture Rotation"].weight = 1f;
        GetComponent<Animation>()["Picture Rotation"].speed = 0f;
        GetComponent<Animation>()["Picture Rotation"].time = time;
        return true;
    }
}
