/*
 * An abstract MonoBehaviour that AchievemntsService finds in the scene and drives through Init,
 * Process and OnDestroy. Because of its name, Unity also calls OnDestroy when the object is
 * destroyed.
 */
using UnityEngine;

public abstract class BaseAchievement : MonoBehaviour, IAchievement
{
    public abstract void Init();

    public abstract void OnDestroy();

    public abstract void Process();    
}
