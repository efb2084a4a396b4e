using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows health, from 0 to 100, as the fill of a UI Image.
/// </summary>
public class Healthbar : MonoBehaviour
{
    public float health;
    public Image healthbarImage;

    public void UpdateHealth()
    {
        healthbarImage.fillAmount = health / 100;
    }
}
