/*
 * Plays the Hit animation trigger on each hit and ignores the damage amount.
 */
using UnityEngine;
using UnityEngine.Assertions.Must;

public class TrainingDummy : MonoBehaviour
{
    public Animator animator;

    public void TakeDamage(int damage)
    {
        animator.SetTrigger("Hit");
    }
}
