/*
 * Tracks the health of whichever of the three playable characters the selection flags pick. Each
 * character has its own maximum, current value and health bar. Start fills the chosen character's
 * health. Touching a named refill stone restores it to full. TakeDamage lowers it, shakes the
 * camera and calls Die at zero or below. Die freezes the player, tells every enemy animator the
 * hero is dead and opens the game over menu. Every method checks the flags in the same order
 * (warrior, skeleton, knight), so the first flag that is set decides which set of fields is used.
 */
using UnityEngine;
using Cinemachine;

public class HeroStats : MonoBehaviour
{
    /// <summary>
    /// Per-character maximums. Start and HealthRefill copy the selected one into the matching
    /// current-health field, so changing a value here in the Inspector changes both the starting
    /// health and the refill amount.
    /// </summary>
    public int maxHealth_hero = 350;
    public int maxHealth_player_skeleton = 150;
    public int maxHealth_player_knight = 200;

    public GameObject gameOverMenuUI;
    public WeatherAndCharacterSelectionMenu characterSelectionScript;

    public Animator animator;
    public Animator animator_enemy_warrior;
    public Animator animator_enemy_archer;
    public Animator animator_enemy_skeleton_sword;
    public Animator animator_enemy_skeleton_shield;
    public Animator animator_enemy_skeleton_javelin;
    public Animator animator_enemy_wizard;
    public Animator animator_enemy_knight;
    public Animator animator_enemy_knight_shield;
    public Animator animator_enemy_king;

    public HealthBar_Hero healthBar_hero;
    public HealthBar_Player_Skeleton healthBar_player_skeleton;
    public HealthBar_Player_Knight healthBar_player_knight;

    /// <summary>
    /// Only the selected character's field is written by the branches below. The other two keep
    /// their default of zero.
    /// </summary>
    private int currentHealth_hero;
    private int currentHealth_player_skeleton;
    private int currentHealth_player_knight;


    /// <summary>
    /// The stones are recognised by their GameObject name in OnTriggerEnter2D. These references
    /// decide which collider is destroyed and which HUD icon is hidden once that stone is used.
    /// </summary>
    public Collider2D HealthRefillStone1;
    public GameObject HealthRefillIcon1;

    public Collider2D HealthRefillStone2;
    public GameObject HealthRefillIcon2;

    public Collider2D HealthRefillStone3;
    public GameObject HealthRefillIcon3;

    /// <summary>
    /// Start replaces any Inspector value with the component found on this GameObject. TakeDamage
    /// then passes it to the camera shake on every hit that is not blocked.
    /// </summary>
    public CinemachineImpulseSource impulseSource;


    // Start is called before the first frame update
    void Start()
    {
        // If none of the flags is set, nothing is initialised and every current-health value stays
        // at 0.
        if (characterSelectionScript.isWarriorSelected)
        {
            currentHealth_hero = maxHealth_hero;
            healthBar_hero.SetMaxHealth(maxHealth_hero);
            impulseSource = GetComponent<CinemachineImpulseSource>();
        }
        else if (characterSelectionScript.isSkeletonSelected)
        {
            currentHealth_player_skeleton = maxHealth_player_skeleton;
            healthBar_player_skeleton.SetMaxHealth(maxHealth_player_skeleton);
            impulseSource = GetComponent<CinemachineImpulseSource>();
        }
        else if (characterSelectionScript.isKnightSelected)
        {
            currentHealth_player_knight = maxHealth_player_knight;
            healthBar_player_knight.SetMaxHealth(maxHealth_player_knight);
            impulseSource = GetComponent<CinemachineImpulseSource>();
        }
    }

    /// <summary>
    /// The stone is matched by the name of the object entered, not by comparing it to the collider
    /// fields. Destroy on the stored Collider2D removes only that collider component, so the same
    /// stone cannot trigger a refill again.
    /// </summary>
    void OnTriggerEnter2D(Collider2D healthPickup)
    {
        if (healthPickup.gameObject.name == "HealthRefillStone1")
        {
            // The refill runs before the bar update so that the bar shows the restored full value.
            HealthRefill();

            if (characterSelectionScript.isWarriorSelected)
            {
                healthBar_hero.SetHealth(currentHealth_hero);
                Destroy(HealthRefillStone1);
                HealthRefillIcon1.SetActive(false);
            }
            else if (characterSelectionScript.isSkeletonSelected)
            {
                healthBar_player_skeleton.SetHealth(currentHealth_player_skeleton);
                Destroy(HealthRefillStone1);
                HealthRefillIcon1.SetActive(false);
            }
            else if (characterSelectionScript.isKnightSelected)
            {
                healthBar_player_knight.SetHealth(currentHealth_player_knight);
                Destroy(HealthRefillStone1);
                HealthRefillIcon1.SetActive(false);
            }
        }
        else if (healthPickup.gameObject.name == "HealthRefillStone2")
        {
            HealthRefill();

            if (characterSelectionScript.isWarriorSelected)
            {
                healthBar_hero.SetHealth(currentHealth_hero);
                Destroy(HealthRefillStone2);
                HealthRefillIcon2.SetActive(false);
            }
            else if (characterSelectionScript.isSkeletonSelected)
            {
                healthBar_player_skeleton.SetHealth(currentHealth_player_skeleton);
                Destroy(HealthRefillStone2);
                HealthRefillIcon2.SetActive(false);
            }
            else if (characterSelectionScript.isKnightSelected)
            {
                healthBar_player_knight.SetHealth(currentHealth_player_knight);
                Destroy(HealthRefillStone2);
                HealthRefillIcon2.SetActive(false);
            }
        }
        else if (healthPickup.gameObject.name == "HealthRefillStone3")
        {
            HealthRefill();

            if (characterSelectionScript.isWarriorSelected)
            {
                healthBar_hero.SetHealth(currentHealth_hero);
                Destroy(HealthRefillStone3);
                HealthRefillIcon3.SetActive(false);
            }
            else if (characterSelectionScript.isSkeletonSelected)
            {
                healthBar_player_skeleton.SetHealth(currentHealth_player_skeleton);
                Destroy(HealthRefillStone3);
                HealthRefillIcon3.SetActive(false);
            }
            else if (characterSelectionScript.isKnightSelected)
            {
                healthBar_player_knight.SetHealth(currentHealth_player_knight);
                Destroy(HealthRefillStone3);
                HealthRefillIcon3.SetActive(false);
            }
        }
    }

    /// <summary>
    /// This is a full refill, not a partial heal: a skeleton at 40 of 150 goes straight back to
    /// 150.
    /// </summary>
    public void HealthRefill()
    {
        if (characterSelectionScript.isWarriorSelected)
            currentHealth_hero = maxHealth_hero; 
        else if (characterSelectionScript.isSkeletonSelected)
            currentHealth_player_skeleton = maxHealth_player_skeleton;
        else if (characterSelectionScript.isKnightSelected)
            currentHealth_player_knight = maxHealth_player_knight;
    }

    /// <summary>
    /// Health is not clamped. A hero at 350 hit for 33 drops to 317, and one at 20 hit for 33 drops
    /// to -13, which passes the `&lt;= 0` check and calls Die.
    /// </summary>
    public void TakeDamage (int damage)
    {
        if (characterSelectionScript.isWarriorSelected)
        {
            // The shake is applied on every hit that lands, before health is reduced.
            CameraShakeManager.instance.CameraShake(impulseSource);
            currentHealth_hero -= damage;
            animator.SetTrigger("Hurt");
            healthBar_hero.SetHealth(currentHealth_hero);

            if (currentHealth_hero <= 0)
            {
                Die();
                // The health bar canvas is found by its name in the scene, so renaming that object
                // breaks the lookup.
                GameObject.Find("Canvas_healthBar_hero").SetActive(false);
            }
        }
        else if (characterSelectionScript.isSkeletonSelected)
        {
            CameraShakeManager.instance.CameraShake(impulseSource);
            currentHealth_player_skeleton -= damage;
            // The skeleton's animator uses a "Hit" trigger where the hero and knight use "Hurt".
            animator.SetTrigger("Hit");
            healthBar_player_skeleton.SetHealth(currentHealth_player_skeleton);

            if (currentHealth_player_skeleton <= 0)
            {
                Die();
                GameObject.Find("Canvas_healthBar_player_skeleton").SetActive(false);
            }
        }
        else if (characterSelectionScript.isKnightSelected)
        {
            // While blocking, the hit deals no damage and causes no shake. The IsBlocking bool is
            // set to false just before it is read, so the flag is cleared here. A held block
            // therefore absorbs one hit, and the next hit lands unless Attack2 is pressed again.
            if(gameObject.GetComponent<PlayerMovement>().isPlayerBlocking == true)
            {
                animator.SetBool("IsBlocking", false);
                animator.SetTrigger("Block");
                if (animator.GetBool("IsBlocking") == false)
                {
                    gameObject.GetComponent<PlayerMovement>().isPlayerBlocking = false;
                }
            }
            else if(gameObject.GetComponent<PlayerMovement>().isPlayerBlocking == false)
            {
                CameraShakeManager.instance.CameraShake(impulseSource);
                currentHealth_player_knight -= damage;
                animator.SetTrigger("Hurt");
                healthBar_player_knight.SetHealth(currentHealth_player_knight);
            }

            // This check also runs after a blocked hit. Health is unchanged in that case, so it
            // only fires if health was already at zero or below.
            if (currentHealth_player_knight <= 0)
            {
                Die();
                GameObject.Find("Canvas_healthBar_player_knight").SetActive(false);
            }
        }
    }

    /// <summary>
    /// All three branches do the same steps. Switching off Rigidbody2D simulation takes the body
    /// out of physics, and the movement and attack scripts are disabled so input no longer acts.
    /// The game over menu opens even when no flag is set.
    /// </summary>
    void Die()
    {
        if (characterSelectionScript.isWarriorSelected)
        {
            animator.SetBool("IsDead", true);
            DeathNews();
            GetComponent<Rigidbody2D>().simulated = false;
            GetComponent<PlayerMovement>().enabled = false;
            GetComponent<PlayerAttack>().enabled = false;
            this.enabled = false;
            
        }
        else if (characterSelectionScript.isSkeletonSelected)
        {
            animator.SetBool("IsDead", true);
            DeathNews();
            GetComponent<Rigidbody2D>().simulated = false;
            GetComponent<PlayerMovement>().enabled = false;
            GetComponent<PlayerAttack>().enabled = false;
            this.enabled = false;
        }
        else if (characterSelectionScript.isKnightSelected)
        {
            animator.SetBool("IsDead", true);
            DeathNews();
            GetComponent<Rigidbody2D>().simulated = false;
            GetComponent<PlayerMovement>().enabled = false;
            GetComponent<PlayerAttack>().enabled = false;
            this.enabled = false;
        }
        gameOverMenuUI.SetActive(true);
        
    }

    /// <summary>
    /// Every one of the nine enemy animator fields must be assigned, because each is set without a
    /// null check.
    /// </summary>
    void DeathNews()
    {
        animator_enemy_warrior.SetBool("IsHeroDead", true);
        animator_enemy_archer.SetBool("IsHeroDead", true);
        animator_enemy_skeleton_sword.SetBool("IsHeroDead", true);
        animator_enemy_skeleton_shield.SetBool("IsHeroDead", true);
        animator_enemy_skeleton_javelin.SetBool("IsHeroDead", true);
        animator_enemy_wizard.SetBool("IsHeroDead", true);
        animator_enemy_knight.SetBool("IsHeroDead", true);
        animator_enemy_knight_shield.SetBool("IsHeroDead", true);
        animator_enemy_king.SetBool("IsHeroDead", true);
    }
}
