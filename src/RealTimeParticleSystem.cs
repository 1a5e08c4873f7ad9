using UnityEngine;

/// <summary>
/// Работа эффектов на основе времени вне зависимости от остановки игры.
/// </summary>
public class RealTimeParticleSystem : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Advances the particle system by real time so effects keep running when Time.timeScale is
    /// zero.
    /// </summary>
    private ParticleSystem _particle;

    #endregion

    #region MonoBehaviour_Messages

    void Awake()
    {
        _particle = particleSystem;
    }

    void Update()
    {
        // Restart is false so the system continues from its current state instead of starting over
        // each frame.
        _particle.Simulate(Time.unscaledDeltaTime, true, false);
    }

    #endregion
}
