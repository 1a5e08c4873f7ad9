/*
 * Passes the current page index to every ScrollPoint so each can show whether it is the active
 * one.
 */
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
public class ScrollCheckController : MonoBehaviour {

    [SerializeField]
    private ScrollController _controller;
    private UIGrid _grid;

    [HideInInspector]
    public ScrollPoint[] Points;
    
    private void Awake()
    {
        _grid = GetComponent<UIGrid>();
    }

    private void Start()
    {
        // Points left empty are filled from the child ScrollPoint components.
        if (Points.Length == 0){
            Points = GetComponentsInChildren<ScrollPoint>();
        }
    }

    public void UpdateView(int index)
    {
        if (Points == null) return;
        foreach (var point in Points){
            point.Activation(index);
        }

    }

}
