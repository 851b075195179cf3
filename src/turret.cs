/*
 * Aims and fires at the nearest object tagged tag1 within range. UpdateTarget scans all such
 * objects every half second and keeps the closest. Each time the cooldown runs out, Update turns
 * partToRotate toward the target and spawns a muzzle effect, a bullet told to seek the target, and
 * a one-shot sound. Selecting the turret in the editor draws its range as a wire sphere.
 */
using UnityEngine;

public class turret : MonoBehaviour
{
    [Header("砲塔屬性")]
    public float range = 3f;
    public float fireRate = 1f;
    [Header("Unity Setup Fields")]
    public string tag1 = "Enemy";
    public float turnSpeed = 10f;
    [SerializeField]private Transform target;
    [SerializeField]private float fireCountdown;

    public Transform partToRotate;

    public GameObject bulletPrefab;
    public Transform firePoint;
    public GameObject MuzzleEffect;

    public AudioSource turretAudio;
    public AudioClip fireClip;

    void Start()
    {
        turretAudio = GetComponent<AudioSource>();
        InvokeRepeating("UpdateTarget", 0f, 0.5f);
    }

    void Update()
    {
        if(GameManager2.GameIsOver)
        {
            this.enabled = false;
            return;
        }

        // A destroyed target compares equal to null in Unity, so aiming and firing pause until the
        // next scan.
        if (target == null)return;

        Quaternion lookRotation = Quaternion.LookRotation(target.position - transform.position);
        Vector3 rotation = Quaternion.Lerp(partToRotate.rotation, lookRotation, Time.deltaTime * turnSpeed).eulerAngles;
        // Only the yaw of the interpolated rotation is kept, so the part turns about Y without
        // tilting.
        partToRotate.rotation = Quaternion.Euler(0, rotation.y, 0);

        if(fireCountdown <= 0)
        {
            Shoot();
            turretAudio.PlayOneShot(fireClip);
            // fireRate is shots per second: a rate of 2 gives a 0.5-second cooldown.
            fireCountdown = 1.0f / fireRate;
        }

        fireCountdown -= Time.deltaTime;
    }

    void Shoot()
    {
        if(firePoint != null)
        {
            if(MuzzleEffect != null)
            {
                GameObject Effect = Instantiate(MuzzleEffect, firePoint.position, firePoint.rotation);
                Destroy(Effect, 1f);
            }

            GameObject bulletGo = Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);

            Bullet bullet = bulletGo.GetComponent<Bullet>();
            if(bullet != null)
            {
                bullet.Seek(target);

            }
        }
    }

    void UpdateTarget()
    {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag (tag1);

        float shortestDistance = Mathf.Infinity;
        GameObject nearestEnemy = null;

        foreach(GameObject enemy in enemies)
        {
            float distanceToEnemy = Vector3.Distance (transform.position, enemy.transform.position);
            if(distanceToEnemy < shortestDistance)
            {
                nearestEnemy = enemy;
                shortestDistance = distanceToEnemy;
            }
            // This runs for each enemy, so once the last enemy is checked, target holds the
            // overall nearest if it is within range, and null otherwise.
            if(nearestEnemy != null && shortestDistance <= range)
            {
                target = nearestEnemy.transform;
            }
            else
            {
                target = null;
            }

        }
    }
		void OnDrawGizmosSelected ()
        {
            Gizmos.color = Color.cyan;
            Gizmos.DrawWireSphere (transform.position, range);
        }
}
