/*
 * Tracks hit points against maxHealth and mirrors them as a fraction on the UiManager's hull
 * slider after every change. TakeDamage ignores hits once health is at or below zero or while
 * indestructable is set, and on reaching zero hides the object and shows the end screen if
 * destroyOnDeath is set. Repair and repairToFull raise health, clamped to maxHealth.
 */
using UnityEngine;

public class HealthSystem : MonoBehaviour
{
    private float currentHealth;
    [SerializeField] private float maxHealth;
    private float healthPercentage;
    [SerializeField] private bool destroyOnDeath;
    [SerializeField] private UiManager uiScript;

    public bool indestructable = false;

    // Start is called before the first frame update
    void Start()
    {
        currentHealth = maxHealth;
        // The slider starts full because Start has just set health to its maximum.
        uiScript.UpdateHullValueSlider(1.0f);
    }

    public void TakeDamage(float dmg)
    {
        // Because further hits are ignored once health reaches zero, the death branch runs only on
        // the hit that crosses zero.
        if (currentHealth > 0 && !indestructable)
        {
            currentHealth -= dmg;

            // Health can drop below zero here, so the fraction can go negative, e.g. 5 health
            // taking 8 with maxHealth 100 gives -0.03.
            healthPercentage = currentHealth / maxHealth;
            uiScript.UpdateHullValueSlider(healthPercentage);

            if (currentHealth <= 0)
            {
                if (destroyOnDeath)
                {
                    gameObject.SetActive(false);
                    uiScript.ShowEndGameScreen();
                }
            }
        }
    }

    public void Repair(float repairvalue)
    {
        if (currentHealth < maxHealth) 
        { 
            currentHealth += repairvalue;
            // With maxHealth 100, health 95 and a repair of 10 ends at 100, not 105.
            if (currentHealth >= maxHealth)
            {
                currentHealth = maxHealth;
            }
            healthPercentage = currentHealth / maxHealth;
            uiScript.UpdateHullValueSlider(healthPercentage);
        }
    }

    public void repairToFull()
    {
        currentHealth = maxHealth;
        healthPercentage = currentHealth / maxHealth;
        uiScript.UpdateHullValueSlider(healthPercentage);
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("asteroid"))
        {
            if (CompareTag("Damageable"))
            {
            }
        }
    }
}
