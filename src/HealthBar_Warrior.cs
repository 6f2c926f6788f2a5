/*
 * Slider health display; SetMaxHealth sets maximum and full value, SetHealth the current value
 * after damage.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

public class HealthBar_Warrior : MonoBehaviour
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
