/*
 * Shows an integer health value as an image fill coloured green, yellow or red. Init sets the
 * maximum and resets the bar to full. ReduceHealth and SetCurrentHealth change the value and call
 * SetHealth, which clamps at zero, raises OnHealthZero and hides the bar when health runs out.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// Attached to health bar
/// </summary>
public class HealthBar : MonoBehaviour
{
    #region Editor Variables
    public Image progressImage;
    #endregion Editor Variables

    #region Other Variables
    public Action OnHealthZero;

    int maxHealth;
    int currentHealth;

    Color normalColor = Color.green;
    Color lessThan30Color = Color.yellow;
    Color lessThan10Color = Color.red;
    #endregion Other Variables

    #region Private Methods
    void SetHealth()
    {
        // At zero or below, health is clamped to 0, listeners are notified and the object is
        // deactivated; the fill below still drops to 0.
        if (currentHealth <= 0)
        {
            currentHealth = 0;
            if (OnHealthZero != null)
                OnHealthZero();

            gameObject.SetActive(false);
        }

        // Casting before dividing avoids integer division; for example, 25 / 100 gives 0.25, shown
        // yellow.
        float normalizedVal = (float)currentHealth / maxHealth;
        progressImage.fillAmount = normalizedVal;

        // Red at 10% or less, yellow at 30% or less, green above that; exactly 0.1 is red.
        if (normalizedVal <= 0.1f)
        {
            progressImage.color = lessThan10Color;
        }
        else if (normalizedVal <= 0.3f)
        {
            progressImage.color = lessThan30Color;
        }
        else
        {
            progressImage.color = normalColor;
        }
    }
    #endregion Private Methods

    #region Public Methods
    public void Init(int maxHealth)
    {
        this.maxHealth = maxHealth;
        this.currentHealth = maxHealth;
        progressImage.fillAmount = 1;
        progressImage.color = normalColor;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns the health after clamping, so a hit larger than the remaining health reports 0.
    /// </summary>
    public int ReduceHealth(int health)
    {
        currentHealth -= health;
        SetHealth();
        return currentHealth;
    }

    public void SetCurrentHealth(int health)
    {
        currentHealth = health;
        SetHealth();
    }
    #endregion Public Methods
}
