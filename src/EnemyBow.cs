/*
 * Spawns an arrow at the straight fire point, then turns it half around the y axis from that
 * point's rotation.
 */
using Cinemachine;
using UnityEngine;

public class EnemyBow : MonoBehaviour
{
    public Transform firePoint_straight;
    public Transform firePoint_under;
    public GameObject arrowPrefab;

    void Shoot()
    {
        GameObject arrow = Instantiate(arrowPrefab, firePoint_straight.position, firePoint_straight.rotation);
        arrow.transform.Rotate(0f, 180f, 0f);
    }
}
