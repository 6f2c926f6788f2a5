/*
 * Displays a health value on a UI slider, where SetMaxHealth sets the maximum and full value and
 * SetHealth updates the fill.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

public class HealthBar_Hero : MonoBehaviour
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
