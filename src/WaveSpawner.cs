/*
 * Spawns up to 15 waves of growing size at spawnPoint: wave n creates n enemies half a second
 * apart, and the text shows the seconds until the next wave.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class WaveSpawner : MonoBehaviour
{
	public Transform enemyPrefab;
	public Transform spawnPoint;
	public TextMeshProUGUI waveCountdownText;

	public float timeBetweenWaves = 5f;
	[SerializeField] float countdown = 20f;

	[SerializeField] int waveIndex;


	void Update ()
	{
		if (GameManager2.GameIsOver)
		{
			this.enabled = false;
			return;
		}

		if (waveIndex >= 15)
		{
			waveCountdownText.text = " ";
			return;
		}

		if (countdown <= 0f)
		{
			StartCoroutine (SpawnWave ());
			// The next countdown starts when a wave starts, not when its last enemy has spawned.
			countdown = timeBetweenWaves;
		}

		countdown -= Time.deltaTime;

		countdown = Mathf.Clamp (countdown, 0f, Mathf.Infinity);

		waveCountdownText.text = string.Format("{0:00}", countdown) + "下一波";
		
	}

	IEnumerator SpawnWave ()
	{
		waveIndex++;

		for(int i = 0;i < waveIndex;i++)
		{
			SpawnEnemy();
			yield return new WaitForSeconds(0.5f);
		}

		
	}

	void SpawnEnemy ()
	{
		Instantiate(enemyPrefab, spawnPoint.position, spawnPoint.rotation);
	}
}
