/*
 * Shows an enemy's health on a UI slider: SetMaxHealth sets the top and fills it, SetHealth moves
 * the value.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

public class HealthBar_Archer : MonoBehaviour
{

    public Slider slider;

    public void SetMaxHealth(int health)
    {
        slider.maxValue = health;
        slider.value = health;
    }

    public void SetHealth(int health)
    {
        slider.value = health;
    }
}
