using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class HealthManager : MonoBehaviour
{
    //Attached to MAIN PLAYER

    //Statbars
    public GameObject healthBar;
    private GameObject healthBG;
    private GameObject staminaBar;
    private GameObject staminaBG;
    private GameObject brokenStam;

    //Stats
    public float playerHealth;
    public float playerStamina;
    public float maxHealth;
    public float maxStamina;
    public float staminaRegenRate;
    public float staminaCost;
    public bool damageTest;

    private Color semiTransparent;
    private Color opaque;
    public CanvasGroup canvasGroup;
    private bool isLerping;
    private float healthLerp;
    private float stamLerp;
    private GameObject pause;
    public GameObject button;


    private bool loopFix;
    
    /* A function for setting the health bars size */
    void Start()
    {
        //Sets the health bar sizes to the maxHealth int
        healthBar = GameObject.Find("Health");
        healthBG = GameObject.Find("HealthBG");
        staminaBar = GameObject.Find("Stamina");
        staminaBG = GameObject.Find("StaminaBG");
        brokenStam = GameObject.Find("BrokenStaminaPiece");

        // Health and stamina always start at 10 whatever maxHealth is, and stamina widths below
        // treat 10 as a full bar.
        playerHealth = 10;
        playerStamina = 10;

        healthLerp = 0;
        stamLerp = 0;
        isLerping = false;
        damageTest = false;

        semiTransparent = new Color(1, 1, 1, 0.5f);
        opaque = new Color(1, 1, 1, 1);
        pause = GameObject.Find("Pause Menu Canvas (1)");
        loopFix = true;
    }

    /* Update function for scaling health bar 
    sizes according to the number */
    void Update()
    {
        //Debug toggle for testing damage
        if (damageTest == true)
        {
            damage(1);
            damageTest = false;
        }

        if (isLerping == true)
        {
            lerp();
        }

        //On player death, the death canvas will go up
        if (playerHealth <= 0 && loopFix == true)
        {
            // Runs once per death. loopFix is cleared below and only AddHealth sets it again.
            EventSystem.current.SetSelectedGameObject(button);
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1;
            // This also stops regenStamina, which only runs when timeScale is exactly 1.
            Time.timeScale = 0;
            pause.SetActive(false);
            loopFix = false;
        }

        //update the health and stamina bar according to the playerHealth and playerStam nums
        updateBars();
            
    }

    /// <summary>
    /// Regen is applied per physics step, so staminaRegenRate is an amount per step, not per
    /// second.
    /// </summary>
    void FixedUpdate()
    {
        //regenerates stamina every frame
        regenStamina();
    }

    /* A function used when damaging the player 
    @param dmg, the damage value done to the player */
    public void damage(float dmg)
    {
        //toggles the damage animation
        healthLerp = 1;
        stamLerp = 1;
        isLerping = true;

        //breaks stamina
        breakStam(dmg);

        //apply the damage
        playerHealth -= dmg;

        //when damaged take stamina off too
        maxStamina = playerHealth;

        // The stamina cap follows health, e.g. health dropping to 7 cuts stamina of 9 down to 7.
        if (playerStamina > maxStamina)
        {
            playerStamina = maxStamina;
        }

        GetComponent<AudioSource>().Play();
    }

    /* When called depletes stamina */
    public void depleteStamina()
    {
        // Only zero is checked, so stamina can go negative, e.g. 0.5 minus a cost of 1 leaves
        // -0.5.
        if (playerStamina > 0) {
            stamLerp = 1;
            isLerping = true;
            playerStamina -= staminaCost;
        }
        
    }

    /* Whether there is enough stamina for one more action */
    public bool hasStamina()
    {
        // Strictly greater, so stamina exactly equal to the cost allows no action.
        return playerStamina > staminaCost;
    }

    /* When called regenerates the stamina*/
    public void regenStamina()
    {
        // Can overshoot maxStamina by up to one regenStaminaRate step. Any timeScale other than 1,
        // such as pause or death, stops regen.
        if (playerStamina < maxStamina && Time.timeScale == 1)
        {
            playerStamina +=  staminaRegenRate;
        }

        // Half transparent while less than one action's cost remains.
        if (playerStamina < staminaCost)
        {
            staminaBar.GetComponent<Image>().color = semiTransparent;
        } else
        {
            staminaBar.GetComponent<Image>().color = opaque;
        }
    }

    /* Adds health to the player*/
    public void AddHealth(float health)
    {
        playerHealth += health;
        if (playerHealth > maxHealth)
        {
            playerHealth = maxHealth;
        }
        //When added health, the max stamina is increased too
        //Really caters to the mechanic of levelling up yo
        maxStamina = playerHealth;
        //health back, so a later death shows the death canvas again
        loopFix = true;
        updateBars();
    }

    /* For lerp animations of the stat bars */
    public void lerp()
    {
        if (healthLerp > 0)
        {
            // Halving goes 1, 0.5, 0.25 ... and a float reaches exactly 0 after about 150
            // halvings, which is what ends isLerping.
            healthLerp = healthLerp / 2;
        }

        if (stamLerp > 0)
        {
            stamLerp = stamLerp / 2;
        }

        if (healthLerp > 0 || stamLerp > 0)
        {
            isLerping = true;
        } else
        {
            isLerping = false;
        }
    }

    /* For animation when player stam breaks */
    public void breakStam(float dmg)
    {
        //300 is around the length of the bar
        //30 is around the height of the bar
        brokenStam.GetComponent<RectTransform>().anchoredPosition = new Vector3(300 * (playerStamina/10) - 50,0,0);
        float test = (300 * (playerStamina / 10) - 20);
        Debug.Log("The position: " + test);

        //toggles the breaking of the stamina bar animation
        brokenStam.GetComponentInChildren<Animator>().SetTrigger("breakBar");
    }

    /* Updates the health and stamina bars to the new values */
    private void updateBars()
    {
        //Adjusts the bar size proportionally to player health
        healthBar.GetComponent<RectTransform>().sizeDelta = new Vector2(300 * ((playerHealth + healthLerp)/ maxHealth), 30);
        // Width divides by a fixed 10, not maxStamina: stamina 5 plus lerp 0.5 gives 300 * 0.55 =
        // 165.
        staminaBar.GetComponent<RectTransform>().sizeDelta = new Vector2(300 * ((playerStamina + stamLerp) / 10), 30);
        // The background shows the current stamina cap. Adding healthLerp makes it shrink together
        // with the health bar after damage.
        staminaBG.GetComponent<RectTransform>().sizeDelta = new Vector2(300 * ((maxStamina + healthLerp) / 10), 30);
    }
}
