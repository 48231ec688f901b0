/*
 * Lets the player choose a ball colour from a row of buttons and saves the choice in PlayerPrefs.
 * Start and Select both reset every button to the unselected sprite, then highlight the button at
 * the saved index and apply the matching ballColor material, so button and ballColor must line up
 * by index.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeButtons : MonoBehaviour {
    
    public Sprite selected;
    public Sprite unselected;
    public Button[] button;
    public Material[] ballColor;

    public GameObject ball;
    	
    void Start () {

        for(int i = 0; i< button.Length; i++)
        {
            button[i].image.sprite = unselected;
        }

        // An unset "selected" pref reads as 0, so the first button is the default choice.
        button[PlayerPrefs.GetInt("selected")].image.sprite = selected;
        ball.GetComponent<Renderer>().material = ballColor[PlayerPrefs.GetInt("selected")];
    }
	
	// Update is called once per frame
	void Update () {
       
	}


    public void Select(int buttonNum)
    {
        for (int i = 0; i < button.Length; i++)
        {
            button[i].image.sprite = unselected;
        }

        // Saved before the sprite and material are updated, so the next Start restores the same
        // choice.
        PlayerPrefs.SetInt("selected", buttonNum);

        button[buttonNum].image.sprite = selected;
        ball.GetComponent<Renderer>().material = ballColor[PlayerPrefs.GetInt("selected")];

    }

}
