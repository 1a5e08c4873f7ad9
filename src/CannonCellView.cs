using System;
using UnityEngine;

/// <summary>
/// The cannon cell: it turns toward a cell and shoots a jelly there.
/// </summary>
public class CannonCellView : BaseCellView
{
    /// <summary>
    /// The locks still guarding the cannon when the view was made.
    /// </summary>
    public int LockStage;

    public void InitCannonView(int lockStage)
    {
        LockStage = lockStage;
    }

    /// <summary>
    /// Turns the cannon toward target, then flies the shell there from the cannon and hands it
    /// to onStriked once it has landed.
    /// </summary>
    public void StrikeJelly(BaseCellView shell, Vector3 target, Action<BaseCellView> onStriked, bool isStar)
    {
        Vector3 direction = target - transform.position;
        // The cannon's sprite points up at rest.
        var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f;
        GameTweenManager.Instance.RotateCannonTween(gameObject, new Vector3(0f, 0f, angle), delegate
        {
            shell.transform.position = transform.position;
            shell.gameObject.SetActive(true);
            GameTweenManager.Instance.StrikeCannonTween(shell.gameObject, direction.magnitude, target, delegate
            {
                onStriked(shell);
            });
        });
    }
}
