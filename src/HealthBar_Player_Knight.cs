/*
 * Shows a health value on a slider; SetMaxHealth sets both the maximum and the current value,
 * SetHealth only the current one.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

public class HealthBar_Player_Knight : MonoBehaviour
{
    public Slider slider;
    public GameObject parent;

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
