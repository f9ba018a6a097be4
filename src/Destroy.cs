using UnityEngine;

/// <summary>
/// Effect lifetime: AttackWind.PlayEffect adds it to an effect and enables it, and the effect is
/// destroyed lifetime seconds later.
/// </summary>
public class Destroy : MonoBehaviour {

	public float lifetime = 0;

	void Update () {
		lifetime -= Time.deltaTime;
		if (lifetime <= 0) {
			Destroy (gameObject);
		}
	}
}
