/*
 * Serializable record that pairs an Animation with a delay, an index and a play direction, all set
 * together by the constructor.
 */
using UnityEngine;

[System.Serializable]
public class AnimationStep
{
    public float Delay;
    public Animation Animation;
    public int Index;
    public AnimationOrTween.Direction Direction;

    public AnimationStep(float delay, Animation animation, int index, AnimationOrTween.Direction direction)
    {
        Delay = delay;
        Animation = animation;
        Index = index;
        Direction = direction;
    }
}
