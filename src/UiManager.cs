/*
 * Shows the player's resource counts, hull fill, resource pop-ups and the end-game and win
 * screens, and returns to scene 0 when Escape is pressed. PlayerResources and LevellingUp feed it
 * values. The metal and precious texts read commonMax_ and preciousMax_ when they are drawn, so
 * the maxima must be set before the matching update call for the text to show them.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;


public class UiManager : MonoBehaviour
{
    [SerializeField] Text magmaText;
    [SerializeField] Text metalText;
    [SerializeField] Text preciousMetalText;
    [SerializeField] Image hullValue;
    [SerializeField] GameObject[] resourcePopups;
    [SerializeField] GameObject endGameScreen;
    public GameObject winScreen;

    private int commonMax_;
    public int preciousMax_;
    public Vector2 popupOffset;

    public void setCommonMax(int commonMax) {
        commonMax_ = commonMax;
    }
    
    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Scene 0 is the first scene in the build settings.
            SceneManager.LoadScene(0);
        }
    }

    public void ShowEndGameScreen()
    {
        endGameScreen.SetActive(true);
    }
    public void ShowWinScreen()
    {
        winScreen.SetActive(true);
    }

    /// <summary>
    /// Shows pop-up res for 0.75 seconds. If a second call for the same index starts while one is
    /// running, the first coroutine still hides the pop-up at its own deadline.
    /// </summary>
    public IEnumerator ResourcePopupSequence(int res)
    {
        resourcePopups[res].SetActive(true);
        yield return new WaitForSeconds(0.75f);
        resourcePopups[res].SetActive(false);

    }

    public void DisplayResourcePopUp(int res)
    {
        // The coroutine runs on this component, so it stops if this GameObject is deactivated.
        StartCoroutine(ResourcePopupSequence(res));
    }

    public void UpdateMagmaText(int magma)
    {
        magmaText.text = magma.ToString();    
    }

    public void UpdateMetalText(int metal)
    {
        metalText.text = metal.ToString() + "/" + commonMax_.ToString();
    }

    public void UpdatePreciousMetalText(int pMetal)
    {
        preciousMetalText.text = pMetal.ToString() + "/" + preciousMax_.ToString();
    }

    public void UpdateHullValueSlider(float val)
    {
        Debug.Log("Updating the values");
        hullValue.fillAmount = val;
        // Values at or below 0 are held at an empty fill.
        if(val <= 0)
        {
            hullValue.fillAmount = 0;
        }
        
    }
}
