/*
 * Moves a bullet toward the target Seek gave it at speed units per second, destroying both on
 * arrival; with no target, or one destroyed, the bullet destroys itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	private Transform target;

	public float speed = 20f;

	public void Seek (Transform _target)
	{
		target = _target;
	}

	void Update ()
	{
		if (target == null)
		{
			Destroy(gameObject);
			return;
		}

		transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
		if (transform.position == target.position)
		{
			HitTarget();
		}
	}

	void HitTarget ()
	{
		Destroy(target.gameObject);
		Destroy(gameObject);
	}
}
