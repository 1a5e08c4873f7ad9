/*
 * Starts the manipulator effect just above the top edge of the camera view, directly over the
 * target cell, and completes when the effect calls back.
 */
using System;
using UnityEngine;

public class ApplyManipulatorBoosterWork : BaseFieldWork
{
    public const float ManipulatorDeltaY = 1f;

    public ApplyManipulatorBoosterWork(ICandyFieldView fieldView, ApplyManipulatorBoosterCommand command) : base(fieldView, command)
    {
        GameObject manipulator = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Models/ManipulatorModel"));
        Vector2 startPos = GameFieldHelper.IndexToWorld(command.Index, _fieldView.FieldDimensions, 0.0f, 0.0f);

        var cam = UnityEngine.Object.FindObjectOfType<GameCamera>().camera;
        // World y of the top screen edge; ManipulatorDeltaY lifts the start one unit beyond it.
        float boundY = cam.ScreenToWorldPoint(new Vector3(0, Screen.height)).y;
        Vector2 pos = new Vector2(startPos.x, boundY + ManipulatorDeltaY);
        manipulator.GetComponent<ManipulatorEffect>().InitializeEffect(pos, startPos, () => _isDone = true);

        GameSoundsManager.PlayManipulatorEffect();
    }
}
