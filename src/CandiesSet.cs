/*
 * Holds one inspector-assigned candy prefab for each of six colours and returns the one matching a
 * CandyColors value through a switch.
 */
using System;
using UnityEngine;

/// <summary>
/// Указывать префабы планшеток конкретный для цветов
/// </summary>
[Serializable]
public class CandiesSet
{
    [SerializeField]
    public GameObject Red;
    [SerializeField]
    public GameObject Green;
    [SerializeField]
    public GameObject Blue;
    [SerializeField]
    public GameObject Yellow;
    [SerializeField]
    public GameObject Orange;
    [SerializeField]
    public GameObject Violet;

    public GameObject GetPrefabByColor(CandyColors color)
    {
        switch (color)
        {
            case CandyColors.Red:
                return Red;
            case CandyColors.Green:
                return Green;
            case CandyColors.Blue:
                return Blue;
            case CandyColors.Yellow:
                return Yellow;
            case CandyColors.Orange:
                return Orange;
            case CandyColors.Violet:
                return Violet;
            // Any value outside the six listed colours, such as a cast integer, ends here and
            // yields null, so callers must check the result.
            default:
                
                return null;
        }
    }
}
