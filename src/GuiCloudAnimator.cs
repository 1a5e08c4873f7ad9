/*
 * Each frame, moves the object by MovingPerSecond scaled by frame time. Once the local x passes
 * DestroyPosX in the direction of travel, it jumps back to SpawnPosX and keeps its y and z.
 */
using UnityEngine;

public class GuiCloudAnimator : AdvancedGameBehaviour
{
    #region Variables

    public Vector3 MovingPerSecond = Vector3.zero;

    public float DestroyPosX = float.MaxValue;
    public float SpawnPosX = float.MinValue;

    #endregion

    #region Unity_Callback_Events

    void Awake()
    {
    }

    void Update()
    {
        transform.Translate(MovingPerSecond * Time.deltaTime);
        // When the x speed is zero, neither test holds, so the object never wraps.
        if (MovingPerSecond.x > 0 && transform.localPosition.x >= DestroyPosX ||
            MovingPerSecond.x < 0 && transform.localPosition.x <= DestroyPosX)
        {
            transform.localPosition = new Vector3(SpawnPosX, transform.localPosition.y, transform.localPosition.z);
        }
    }

    #endregion
}
