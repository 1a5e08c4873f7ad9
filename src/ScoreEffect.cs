/*
 * Shows a score number on a tk2d text mesh with a shadow copy. The main text is coloured by candy
 * colour and the shadow keeps its own colour. Both meshes need Commit before the new text appears.
 */
using UnityEngine;

public class ScoreEffect : MonoBehaviour
{
    public Color DefaultScoreColor;
    public Color RedScoreColor;
    public Color GreenScoreColor;
    public Color BlueScoreColor;
    public Color VioletScoreColor;
    public Color OrangeScoreColor;
    public Color YellowScoreColor;

    tk2dTextMesh _textMesh;
    tk2dTextMesh _textShadow;

    private void Awake()
    {
        // This expects a child named Text, which has its own child TextShadow, each holding a
        // tk2dTextMesh.
        _textMesh = transform.FindChild("Text").GetComponent<tk2dTextMesh>();
        _textShadow = _textMesh.transform.FindChild("TextShadow").GetComponent<tk2dTextMesh>();
    }

    public void SetUpScore(int score, CandyColors? color = null)
    {
        _textMesh.text = score.ToString();
        _textMesh.color = GetCandyColor(color);
        _textMesh.Commit();

        _textShadow.text = score.ToString();
        _textShadow.Commit();
    }

    private Color GetCandyColor(CandyColors? color)
    {
        // A null colour, as from the default argument, gives the default colour, and so does any
        // unmatched value.
        if (!color.HasValue)
        {
            return DefaultScoreColor;
        }
        switch (color.Value)
        {
            case CandyColors.Red:
                return RedScoreColor;
            case CandyColors.Green:
                return GreenScoreColor;
            case CandyColors.Blue:
                return BlueScoreColor;
            case CandyColors.Violet:
                return VioletScoreColor;
            case CandyColors.Orange:
                return OrangeScoreColor;
            case CandyColors.Yellow:
                return YellowScoreColor;
            default:
                return DefaultScoreColor;
        }
    }
}
