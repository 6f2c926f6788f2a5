/*
 * Flies an arrow toward the hero chosen in the selection menu and damages it on contact. Start
 * looks up the hero once and fixes a travel vector of length speed, and Update moves the arrow
 * along it every frame. The lookup repeated in Update refreshes targetHero but never changes
 * direction, so the arrow does not home. Any trigger contact ends the flight, and only a HeroStats
 * target takes damage.
 */
using Cinemachine;
using UnityEngine;

public class EnemyArrow : MonoBehaviour
{
    public float speed = 20f;
    public int enemy_archer_attackDamage = 20;

    public Rigidbody2D rb;
    public WeatherAndCharacterSelectionMenu characterSelectionScript;

    public Transform aimHero;
    public Vector3 targetHero;
    public Vector3 direction;
    public int ranged_attackDamage;

    void Start()
    {
        ranged_attackDamage = enemy_archer_attackDamage;

        // The selected hero is looked up first, so targetHero is where it stands at spawn. When the
        // arrow and hero share the same x, direction stays zero and the arrow never moves.
        AimAtSelectedHero();
        if (transform.position.x > aimHero.position.x)
        {
            transform.Rotate(0f, 180f, 0f);
            direction = (targetHero - transform.position).normalized * speed;
            // Example: arrow at x 5, hero at x 0, same height: the normalized offset times 20 is
            // (-20,0,0), stored as (20,0,0), and Translate applies it along the arrow's own axes,
            // which the rotation above has turned.
            direction = new Vector3(-1f * direction.x, direction.y, direction.z);
        }
        else if (transform.position.x < aimHero.position.x)
        {
            transform.Rotate(0f, 180f, 0f);
            direction = (targetHero - transform.position).normalized * speed;
        }
    }

    private void Update()
    {
        AimAtSelectedHero();
        transform.Translate(this.direction * Time.deltaTime);
    }

    void AimAtSelectedHero()
    {
        if (characterSelectionScript.isWarriorSelected)
        {
            aimHero = GameObject.Find("hero").transform;
        }
        else if (characterSelectionScript.isSkeletonSelected)
        {
            aimHero = GameObject.Find("skeleton").transform;
        }
        else if (characterSelectionScript.isKnightSelected)
        {
            aimHero = GameObject.Find("knight").transform;
        }

        targetHero = aimHero.position;
    }

    private void OnTriggerEnter2D(Collider2D hit)
    {
        HeroStats enemy = hit.GetComponent<HeroStats>();
        if (enemy != null)
        {
            enemy.TakeDamage(enemy_archer_attackDamage);
        }
        
        Destroy(gameObject);
    }
}
