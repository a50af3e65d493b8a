/*
 * Moves the object right and down at a speed that covers 1920 units across and 1080 down in 50
 * seconds, and snaps it back to its start once its x passes 0.
 */
using UnityEngine;

public class LightRenderer : MonoBehaviour {
    /// <summary>
    /// 循环时间 
    /// </summary>
    const float CYCLE_TIME = 50F;
    /// <summary>
    /// 屏幕宽度
    /// </summary>
	const float WIDTH = 1920F;
    /// <summary>
    /// 屏幕高度
    /// </summary>
	const float HEIGHT = 1080F;

    private Vector2 _initPosition;

    void Start ()
    {
        _initPosition = transform.localPosition;
	}
	
	void Update ()
    {
        // Per-frame step: at 60 fps, 1/60 / 50 * 1920 = 0.64 units right.
        float x = Time.deltaTime / CYCLE_TIME * WIDTH;
        float y = Time.deltaTime / CYCLE_TIME * HEIGHT;

        transform.localPosition += new Vector3(x, -y);

        if (transform.localPosition.x >0)
        {
            transform.localPosition = _initPosition;
        }
    }
}
