/*
 * Starts attacks and applies their damage. Update reads the Attack1 button, limits attacks to
 * attackRate per second and calls AttackAnimation. AttackAnimation randomly picks one of the
 * selected character's animations and sets attackRange to match it. Attack is public and is not
 * called from this class. It finds colliders on enemyLayers inside a circle of the most recently
 * chosen attackRange around attackPoint, and damages each one through TrainingDummy or EnemyStats.
 */
using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    public WeatherAndCharacterSelectionMenu characterSelectionScript;
    public Animator animator;
    public Transform attackPoint;
    /// <summary>
    /// This value is overwritten by each AttackAnimation call, so the Inspector value only matters
    /// before the first attack and for the editor gizmo.
    /// </summary>
    public float attackRange;
    public LayerMask enemyLayers;

    public int attackDamage = 33;
    /// <summary>
    /// Attacks per second: a rate of 2 means a cooldown of 1 / 2 = 0.5 s.
    /// </summary>
    public float attackRate = 2f;

    float nextAttackTime = 0f;

    void Update()
    {
        // For example, an attack at Time.time 10.0 with rate 2 sets the next allowed time to 10.5,
        // and any press before that is ignored.
        if (Time.time >= nextAttackTime)
        {
            if (Input.GetButtonDown("Attack1"))
            {
                AttackAnimation();
                nextAttackTime = Time.time + 1f / attackRate;
            }
        }
    }

    void AttackAnimation()
    {
        if (characterSelectionScript.isWarriorSelected)
        {
            // The integer Random.Range excludes its upper bound, so this returns 0 or 1 and the
            // two attacks are equally likely.
            int randomAttackAnimation = Random.Range(0, 2);

            switch (randomAttackAnimation)
            {
                case 0:
                    attackRange = 0.75f;
                    animator.SetTrigger("Attack1");
                    break;
                case 1:
                    attackRange = 0.68f;
                    animator.SetTrigger("Attack2");
                    break;
            }
        }
        else if (characterSelectionScript.isSkeletonSelected)
        {
            // This returns 0 to 4. Four of the five values choose Attack1 (an 80% chance) and only
            // 4 chooses Attack2 (20%).
            int randomAttackAnimation = Random.Range(0, 5);

            switch (randomAttackAnimation)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    attackRange = 1f;
                    animator.SetTrigger("Attack1");
                    break;
                case 4:
                    attackRange = 0.9f;
                    animator.SetTrigger("Attack2");
                    break;
            }
        }
        else if (characterSelectionScript.isKnightSelected)
        {
            // This returns 0, 1 or 2, one value for each of the knight's three attacks, each with
            // a one-in-three chance.
            int randomAttackAnimation = Random.Range(0, 3);

            switch (randomAttackAnimation)
            {
                case 0:
                    attackRange = 1f;
                    animator.SetTrigger("Attack1");
                    break;
                case 1:
                    attackRange = 0.9f;
                    animator.SetTrigger("Attack2");
                    break;
                case 2:
                    attackRange = 1.1f;
                    animator.SetTrigger("Attack3");
                    break;
            }
        }
    }

    public void Attack()
    {
        // The circle uses the attackRange set by the last AttackAnimation, so a wider attack such
        // as the knight's Attack3 at 1.1 reaches farther.
        Collider2D[] hitEnemies = Physics2D.OverlapCircleAll(attackPoint.position, attackRange, enemyLayers);

        foreach (Collider2D enemy in hitEnemies)
        {

            // Colliders are told apart by name. Only an object named exactly "TrainingDummy" takes
            // the dummy path, and every other collider that is hit goes through EnemyStats.
            if (enemy.name == "TrainingDummy")
            {
                enemy.GetComponent<TrainingDummy>().TakeDamage(attackDamage);
            }
            else
            {
                enemy.GetComponent<EnemyStats>().TakeDamage(attackDamage);
            }
        }
    }

    /// <summary>
    /// This draws the attack circle in the editor when the object is selected, and skips drawing if
    /// no attack point has been assigned.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        if (attackPoint == null)
            return;
        Gizmos.DrawWireSphere(attackPoint.position, attackRange);
    }
}
