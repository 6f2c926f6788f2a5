/*
 * Tracks health for one enemy, plays its hit or block animation and handles its death. Health and
 * bar fields exist for all nine enemy kinds, and Start fills every one, so each bar reference must
 * be set even though TakeDamage only touches the pair matching this object's tag. On death the
 * enemy stops simulating physics and its bar canvas is hidden, and when the king dies a coroutine
 * ends the game after a short wait.
 */
using Cinemachine;
using System.Collections;
using UnityEngine;

public class EnemyStats : MonoBehaviour
{
    public int maxHealth_warrior = 150;
    public int maxHealth_archer = 75;
    public int maxHealth_skeleton_sword = 150;
    public int maxHealth_skeleton_shield = 100;
    public int maxHealth_skeleton_javelin = 150;
    public int maxHealth_wizard = 75;
    public int maxHealth_knight = 250;
    public int maxHealth_knight_shield = 200;
    public int maxHealth_king = 400;

    public Animator animator;
    public GameObject gameFinishedMenuUI;
    public GameObject hero;
    public GameObject skeleton;
    public GameObject knight;

    public WeatherAndCharacterSelectionMenu characterSelectionScript;

    public HealthBar_Warrior healthBar_warrior;
    public HealthBar_Archer healthBar_archer;
    public HealthBar_Skeleton_Sword healthBar_skeleton_sword;
    public HealthBar_Skeleton_Shield healthBar_skeleton_shield;
    public HealthBar_Skeleton_Javelin healthBar_skeleton_javelin;
    public HealthBar_Wizard healthBar_wizard;
    public HealthBar_Knight healthBar_knight;
    public HealthBar_Knight_Shield healthBar_knight_shield;
    public HealthBar_King healthBar_king;

    int currentHealth_warrior;
    int currentHealth_archer;
    int currentHealth_skeleton_sword;
    int currentHealth_skeleton_shield;
    int currentHealth_skeleton_javelin;
    int currentHealth_wizard;
    int currentHealth_knight;
    int currentHealth_knight_shield;
    int currentHealth_king;

    /// <summary>
    /// Every bar is reset to full here, including those belonging to other enemy kinds; a missing
    /// reference stops the remaining resets.
    /// </summary>
    void Start()
    {
        currentHealth_warrior = maxHealth_warrior;
        healthBar_warrior.SetMaxHealth(maxHealth_warrior);

        currentHealth_archer = maxHealth_archer;
        healthBar_archer.SetMaxHealth(maxHealth_archer);

        currentHealth_skeleton_sword = maxHealth_skeleton_sword;
        healthBar_skeleton_sword.SetMaxHealth(maxHealth_skeleton_sword);

        currentHealth_skeleton_shield = maxHealth_skeleton_shield;
        healthBar_skeleton_shield.SetMaxHealth(maxHealth_skeleton_shield);

        currentHealth_skeleton_javelin = maxHealth_skeleton_javelin;
        healthBar_skeleton_javelin.SetMaxHealth(maxHealth_skeleton_javelin);

        currentHealth_wizard = maxHealth_wizard;
        healthBar_wizard.SetMaxHealth(maxHealth_wizard);

        currentHealth_knight = maxHealth_knight;
        healthBar_knight.SetMaxHealth(maxHealth_knight);

        currentHealth_knight_shield = maxHealth_knight_shield;
        healthBar_knight_shield.SetMaxHealth(maxHealth_knight_shield);

        currentHealth_king = maxHealth_king;
        healthBar_king.SetMaxHealth(maxHealth_king);
    }

    /// <summary>
    /// Health may go below zero; the slider clamps to its range, so the bar shows empty. Example: a
    /// warrior at 150 taking 20 per hit is at 10 after seven hits and dies on the eighth at -10. A
    /// tag outside the nine does nothing.
    /// </summary>
    public void TakeDamage(int damage)
    {
        if (gameObject.tag == "enemy_warrior")
        {
            currentHealth_warrior -= damage;
            animator.SetTrigger("Hurt");
            healthBar_warrior.SetHealth(currentHealth_warrior);

            if (currentHealth_warrior <= 0)
            {
                Die();
                // The canvas is found by name among active objects and switched off, so its name
                // must match exactly.
                GameObject.Find("Canvas_healthBar_warrior").SetActive(false);
            }
        }
        else if (gameObject.tag == "enemy_archer")
        {
            currentHealth_archer -= damage;
            animator.SetTrigger("Hurt");
            healthBar_archer.SetHealth(currentHealth_archer);

            if (currentHealth_archer <= 0)
            {
                Die();
                GameObject.Find("Canvas_healthBar_archer").SetActive(false);
                // Archers also switch off their EnemyBow component.
                GetComponent<EnemyBow>().enabled = false;
            }
        }
        else if (gameObject.tag == "enemy_skeleton_sword")
        {
            currentHealth_skeleton_sword -= damage;
            // Trigger names differ by kind: the skeletons, the wizard and the king use Hit, while
            // the warrior, archer and both knights use Hurt, so each animator needs the matching
            // parameter.
            animator.SetTrigger("Hit");
            healthBar_skeleton_sword.SetHealth(currentHealth_skeleton_sword);

            if (currentHealth_skeleton_sword <= 0)
            {
                Die();
                GameObject.Find("Canvas_healthBar_skeleton_sword").SetActive(false);
            }
        }
        else if (gameObject.tag == "enemy_skeleton_shield")
        {
            // Random.Range with int arguments excludes the upper bound, so this yields 0 or 1 with
            // equal odds: on 0 the hit lands, on 1 it is blocked with no health lost.
            int dodgeOrBlockChance = Random.Range(0, 2);
            switch (dodgeOrBlockChance)
            {
                case 0:
                    currentHealth_skeleton_shield -= damage;
                    animator.SetTrigger("Hit");
                    healthBar_skeleton_shield.SetHealth(currentHealth_skeleton_shield);
                    break;
                case 1:
                    animator.SetTrigger("Block");
                    break;
            }

            // The death check runs after a block too, but a blocked hit leaves health unchanged.
            if (currentHealth_skeleton_shield <= 0)
            {
                Die();
                GameObject.Find("Canvas_healthBar_skeleton_shield").SetActive(false);
            }
        }
        else if (gameObject.tag == "enemy_skeleton_javelin")
        {
            currentHealth_skeleton_javelin -= damage;
            animator.SetTrigger("Hit");
            healthBar_skeleton_javelin.SetHealth(currentHealth_skeleton_javelin);

            if (currentHealth_skeleton_javelin <= 0)
            {
                Die();
                GameObject.Find("Canvas_healthBar_skeleton_javelin").SetActive(false);

            }
        }
        else if (gameObject.tag == "enemy_wizard")
        {
            currentHealth_wizard -= damage;
            animator.SetTrigger("Hit");
            healthBar_wizard.SetHealth(currentHealth_wizard);

            if (currentHealth_wizard <= 0)
            {
                Die();
                GameObject.Find("Canvas_healthBar_wizard").SetActive(false);
            }
        }
        else if (gameObject.tag == "enemy_knight")
        {
            currentHealth_knight -= damage;
            animator.SetTrigger("Hurt");
            healthBar_knight.SetHealth(currentHealth_knight);

            if (currentHealth_knight <= 0)
            {
                Die();
                GameObject.Find("Canvas_healthBar_knight").SetActive(false);
            }
        }
        else if (gameObject.tag == "enemy_knight_shield")
        {
            // Same coin flip as the shield skeleton: half the hits are blocked on average.
            int dodgeOrBlockChance = Random.Range(0, 2);
            switch (dodgeOrBlockChance)
            {
                case 0:
                    currentHealth_knight_shield -= damage;
                    animator.SetTrigger("Hurt");
                    healthBar_knight_shield.SetHealth(currentHealth_knight_shield);
                    break;
                case 1:
                    animator.SetTrigger("Block");
                    break;
            }

            if (currentHealth_knight_shield <= 0)
            {
                Die();
                GameObject.Find("Canvas_healthBar_knight_shield").SetActive(false);
            }
        }
        else if (gameObject.tag == "enemy_king")
        {
            currentHealth_king -= damage;
            animator.SetTrigger("Hit");
            healthBar_king.SetHealth(currentHealth_king);

            if (currentHealth_king <= 0)
            {
                Die();
                GameObject.Find("Canvas_healthBar_king").SetActive(false);

                // Only the king's death starts the end-of-game sequence; other deaths just remove
                // that enemy.
                StartCoroutine(GameFinished());
            }
        }
    }

    /// <summary>
    /// Turning off Rigidbody2D simulation stops the body from moving and colliding, and enabled =
    /// false stops this component's frame callbacks; TakeDamage itself stays callable.
    /// </summary>
    void Die()
    {
        animator.SetBool("IsDead", true);
        GetComponent<Rigidbody2D>().simulated = false;
        enabled = false;
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the one-second pause stretches or stalls with
    /// Time.timeScale. Afterwards the end menu appears and the selected character's movement and
    /// attack components are disabled; if no selection flag is set, only the menu appears.
    /// </summary>
    IEnumerator GameFinished()
    {
        yield return new WaitForSeconds(1f);

        gameFinishedMenuUI.SetActive(true);

        if (characterSelectionScript.isWarriorSelected)
        {
            hero.GetComponent<PlayerMovement>().enabled = false;
            hero.GetComponent<PlayerAttack>().enabled = false;
        }
        else if (characterSelectionScript.isSkeletonSelected)
        {
            skeleton.GetComponent<PlayerMovement>().enabled = false;
            skeleton.GetComponent<PlayerAttack>().enabled = false;
        }
        else if (characterSelectionScript.isKnightSelected)
        {
            knight.GetComponent<PlayerMovement>().enabled = false;
            knight.GetComponent<PlayerAttack>().enabled = false;
        }
    }
}
