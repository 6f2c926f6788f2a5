/*
 * Turns an enemy to face the selected hero and tells its animator whether that hero is inside its
 * trigger area. Update re-finds the hero by name every frame from the menu's flags, and the
 * trigger callbacks compare colliders against that object. LookAtPlayer mirrors the enemy with a
 * half-turn about y when the hero is on the side it isn't facing. The tag picks which child object
 * gets a compensating scale, so each enemy needs its tag and the matching child field set.
 */
using Cinemachine;
using UnityEngine;

public class EnemyLookAtPlayer : MonoBehaviour
{
    public WeatherAndCharacterSelectionMenu characterSelectionScript;

    public Transform player;
    public Animator animator;
    public GameObject playerCharacter;

    public GameObject child_enemy_warrior;
    public GameObject child_enemy_archer;
    public GameObject child_enemy_skeleton_sword;
    public GameObject child_enemy_skeleton_shield;
    public GameObject child_enemy_skeleton_javelin;
    public GameObject child_enemy_wizard;
    public GameObject child_enemy_knight;
    public GameObject child_enemy_knight_shield;
    public GameObject child_enemy_king;

    /// <summary>
    /// Records which side the enemy faces: false is set after turning toward a hero on the left,
    /// true after turning toward one on the right.
    /// </summary>
    public bool isFlipped = false;

    /// <summary>
    /// Each of the nine tag branches makes the same call, so the animator is read from this object
    /// only when the tag is one of them; any other tag keeps the inspector value.
    /// </summary>
    private void Start()
    {
        if (gameObject.tag == "enemy_warrior")
        {
            animator = GetComponent<Animator>();
        }
        else if (gameObject.tag == "enemy_archer")
        {
            animator = GetComponent<Animator>();
        }
        else if (gameObject.tag == "enemy_skeleton_sword")
        {
            animator = GetComponent<Animator>();
        }
        else if (gameObject.tag == "enemy_skeleton_shield")
        {
            animator = GetComponent<Animator>();
        }
        else if (gameObject.tag == "enemy_skeleton_javelin")
        {
            animator = GetComponent<Animator>();
        }
        else if (gameObject.tag == "enemy_wizard")
        {
            animator = GetComponent<Animator>();
        }
        else if (gameObject.tag == "enemy_knight")
        {
            animator = GetComponent<Animator>();
        }
        else if (gameObject.tag == "enemy_knight_shield")
        {
            animator = GetComponent<Animator>();
        }
        else if (gameObject.tag == "enemy_king")
        {
            animator = GetComponent<Animator>();
        }
    }

    /// <summary>
    /// If none of the three flags is set, player and playerCharacter keep whatever they held
    /// before, and the triggers and LookAtPlayer go on using that.
    /// </summary>
    private void Update()
    {
        if (characterSelectionScript.isWarriorSelected)
        {
            player = GameObject.Find("hero").transform;
            playerCharacter = GameObject.Find("hero");
        }
        else if (characterSelectionScript.isSkeletonSelected)
        {
            player = GameObject.Find("skeleton").transform;
            playerCharacter = GameObject.Find("skeleton");
        }
        else if (characterSelectionScript.isKnightSelected)
        {
            player = GameObject.Find("knight").transform;
            playerCharacter = GameObject.Find("knight");
        }
    }

    private void OnTriggerEnter2D(Collider2D playerDetection)
    {
        // Only the currently selected hero's own collider switches the flag; other objects
        // entering or leaving are ignored.
        if (playerDetection.gameObject == playerCharacter)
        {
            animator.SetBool("IsPlayerDetected", true);
        }
    }

    private void OnTriggerExit2D(Collider2D playerDetection)
    {
        if (playerDetection.gameObject == playerCharacter)
        {
            animator.SetBool("IsPlayerDetected", false);
        }
    }

    public void LookAtPlayer()
    {
        // The copy has z negated, not x; the visible turn comes from the 180 degree y rotation,
        // and the negated z is written back on each turn, so z alternates sign.
        Vector3 flipped = transform.localScale;
        flipped.z *= -1f;

        // The two checks exclude each other by position, so at most one turn happens per call, and
        // none when the x positions are equal.
        if (transform.position.x > player.position.x && isFlipped)
        {
            transform.localScale = flipped;
            transform.Rotate(0f, 180f, 0f);

            //additional changes in child-objects
            if (gameObject.tag == "enemy_warrior")
            {
                // Dividing by the parent's new scale keeps the child's combined scale at the
                // constant: with the parent at (2, 2, -1) the child gets (0.5, 0.5, -1), and 2
                // times 0.5 and -1 times -1 both give 1.
                child_enemy_warrior.transform.localScale = new Vector3(1f / transform.localScale.x, 1f / transform.localScale.y, 1f / transform.localScale.z);
            }
            else if (gameObject.tag == "enemy_archer")
            {
                child_enemy_archer.transform.localScale = new Vector3(1f / transform.localScale.x, 1f / transform.localScale.y, 1f / transform.localScale.z);
            }
            else if (gameObject.tag == "enemy_skeleton_sword")
            {
                child_enemy_skeleton_sword.transform.localScale = new Vector3(2.5f / transform.localScale.x, 2.5f / transform.localScale.y, 2.5f / transform.localScale.z);
            }
            else if (gameObject.tag == "enemy_skeleton_shield")
            {
                child_enemy_skeleton_shield.transform.localScale = new Vector3(2.5f / transform.localScale.x, 2.5f / transform.localScale.y, 2.5f / transform.localScale.z);
            }
            else if (gameObject.tag == "enemy_skeleton_javelin")
            {
                child_enemy_skeleton_javelin.transform.localScale = new Vector3(2.5f / transform.localScale.x, 2.5f / transform.localScale.y, 2.5f / transform.localScale.z);
            }
            else if (gameObject.tag == "enemy_wizard")
            {
                child_enemy_wizard.transform.localScale = new Vector3(3f / transform.localScale.x, 3f / transform.localScale.y, 3f / transform.localScale.z);
            }
            else if (gameObject.tag == "enemy_knight")
            {
                child_enemy_knight.transform.localScale = new Vector3(3.5f / transform.localScale.x, 3.5f / transform.localScale.y, 3.5f / transform.localScale.z);
            }
            else if (gameObject.tag == "enemy_knight_shield")
            {
                child_enemy_knight_shield.transform.localScale = new Vector3(1.1f / transform.localScale.x, 1.1f / transform.localScale.y, 1.1f / transform.localScale.z);
            }
            else if (gameObject.tag == "enemy_king")
            {
                child_enemy_king.transform.localScale = new Vector3(2.3f / transform.localScale.x, 2.3f / transform.localScale.y, 2.3f / transform.localScale.z);
            }
            // Setting false here lets the right-hand check below fire on a later call once the
            // hero crosses to the right.
            isFlipped = false;
        }

        if (transform.position.x < player.position.x && !isFlipped)
        {
            transform.localScale = flipped;
            transform.Rotate(0f, 180f, 0f);

            if (gameObject.tag == "enemy_warrior")
            {
                // Same compensation as above but with a negative x, so the child's combined x
                // scale here is the negative constant, for example -1 with the parent at (2, 2,
                // 1).
                child_enemy_warrior.transform.localScale = new Vector3(-1f / transform.localScale.x, 1f / transform.localScale.y, 1f / transform.localScale.z);
            }
            else if (gameObject.tag == "enemy_archer")
            {
                child_enemy_archer.transform.localScale = new Vector3(-1f / transform.localScale.x, 1f / transform.localScale.y, 1f / transform.localScale.z);
            }
            else if (gameObject.tag == "enemy_skeleton_sword")
            {
                child_enemy_skeleton_sword.transform.localScale = new Vector3(-2.5f / transform.localScale.x, 2.5f / transform.localScale.y, 2.5f / transform.localScale.z);
            }
            else if (gameObject.tag == "enemy_skeleton_shield")
            {
                child_enemy_skeleton_shield.transform.localScale = new Vector3(-2.5f / transform.localScale.x, 2.5f / transform.localScale.y, 2.5f / transform.localScale.z);
            }
            else if (gameObject.tag == "enemy_skeleton_javelin")
            {
                child_enemy_skeleton_javelin.transform.localScale = new Vector3(-2.5f / transform.localScale.x, 2.5f / transform.localScale.y, 2.5f / transform.localScale.z);
            }
            else if (gameObject.tag == "enemy_wizard")
            {
                child_enemy_wizard.transform.localScale = new Vector3(-3f / transform.localScale.x, 3f / transform.localScale.y, 3f / transform.localScale.z);
            }
            else if (gameObject.tag == "enemy_knight")
            {
                child_enemy_knight.transform.localScale = new Vector3(-3.5f / transform.localScale.x, 3.5f / transform.localScale.y, 3.5f / transform.localScale.z);
            }
            else if (gameObject.tag == "enemy_knight_shield")
            {
                child_enemy_knight_shield.transform.localScale = new Vector3(-1.1f / transform.localScale.x, 1.1f / transform.localScale.y, 1.1f / transform.localScale.z);
            }
            else if (gameObject.tag == "enemy_king")
            {
                child_enemy_king.transform.localScale = new Vector3(-2.3f / transform.localScale.x, 2.3f / transform.localScale.y, 2.3f / transform.localScale.z);
            }
            // Only after this does the left-hand check above become possible again, so turns
            // strictly alternate between the two branches.
            isFlipped = true;
        }
    }
}
