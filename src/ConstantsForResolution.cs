/*
 * Static tables of positions and sizes, five entries each, which is the length of GUIResolution's
 * ratio table, so ResolutionIndex can index them. The static constructor fills them before their
 * first use. The fields are public and writable, so other code can replace them.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConstantsForResolution
{

    static ConstantsForResolution()
    {
        // The value is chosen by list position; for example, index 1 yields (0, -1050, 0).
        CloudFinishPosition = new List<Vector3>
        {
            new Vector3(0, -360, 0),
            new Vector3(0,-1050,0),
            new Vector3(0,-760,0),
            new Vector3(0,-420,0),
            new Vector3(0,-1600,0)
        };

        OptionsStartPosition = new List<Vector3>
        {
            new Vector3(-800, 0, 0),
            new Vector3(-1600,0,0),
            new Vector3(-1030,0,0),
            new Vector3(-930,0,0),
            new Vector3(-2050,0,0)
        };

        MixingStartPosition = new List<Vector3>
        {
            new Vector3(0, 1250, 0),
            new Vector3(0, 2300, 0),
            new Vector3(0, 1800, 0),
            new Vector3(0, 1700, 0),
            new Vector3(0, 3500, 0)
        };

        GameStartPosition = new List<Vector3>
        {
            new Vector3(0, 200, 0),
            new Vector3(0, 400, 0),
            new Vector3(0, 300, 0),
            new Vector3(0, 300, 0),
            new Vector3(0, 500, 0)
        };

        TutorMaskSize = new List<Vector2>
        {
            new Vector2(100, 100),
            new Vector2(212, 212),
            new Vector2(135, 135),
            new Vector2(120, 120),
            new Vector2(265, 265)
        };
    }

    public static List<Vector3> CloudFinishPosition;
    public static List<Vector3> OptionsStartPosition;
    public static List<Vector3> MixingStartPosition;
    public static List<Vector3> GameStartPosition;
    public static List<Vector2> TutorMaskSize;
}
