using UnityEngine;

/// <summary>
/// Marks a box of rows in a scrolled list; CreateGroup clones boxes, rows and all.
/// </summary>
public class ScrollItemBox : MonoBehaviour
{
}
