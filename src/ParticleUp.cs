using UnityEngine;

public class ParticleUp : MonoBehaviour {

	// Use this for initialization
	private void Awake () {
		// Draws this particle system one sorting step above its default order.
		particleSystem.renderer.sortingOrder ++;
	}
}
