/*
 * Walks an enemy through WayPoints.pts in order at speed units per second and halts while
 * GameManager2.GameIsOver is set; pts must hold a point before Start runs.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
	public float speed = 2f;

	private Transform target;
	private int wavepointIndex = 0;

	void Start ()
	{
		target = WayPoints.pts[0];
	}

	void Update ()
	{
		if (GameManager2.GameIsOver)
			return;

		transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
		if (transform.position == target.position)
		{
			GetNextWaypoint();
		}
	}

	void GetNextWaypoint ()
	{
		// Past the last point the enemy takes a life and is gone.
		if (wavepointIndex >= WayPoints.pts.Count - 1)
		{
			PlayerStats.Lives--;
			Destroy(gameObject);
			return;
		}

		wavepointIndex++;
		target = WayPoints.pts[wavepointIndex];
	}
}
