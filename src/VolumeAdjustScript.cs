/*
 * Shows and sets an audio mixer volume as an image fill: Start reads the exposed SFX or music
 * level into the fill, and dragging writes the fill back as decibels.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class VolumeAdjustScript : MonoBehaviour {

    public AudioMixer am;
    Image i;

    public Transform minT;
    public Transform maxT;

    float min;
    float max;



    public bool sfx;

    private string group;

    public bool inGame;
    
    float level = 1;

	// Use this for initialization
	void Start () {
        if (sfx)
        {
            group = "SFX Volume";
        }
        else
        {
            group = "Music Volume";
        }
        am.GetFloat(group, out level);
        i = GetComponent<Image>();
        if (level == -80)
        {
            i.fillAmount = 0;
        }
        else
        {
            // Maps -60..0 dB linearly to fill 0..1; for example, -30 dB gives 0.5.
            i.fillAmount = (1.0f / 60) * level + 1.0f;
        }
        Debug.Log("Start");
	}
	
	// Update is called once per frame
	void Update () {
        
        

	}

    void OnMouseDrag()
    {

        Debug.Log("Im In!");

        if (!inGame)
        {
            if (MainMenuScript.currentMenu != "settings")
            {
                return;
            }
        }

        min = minT.position.x;
        max = maxT.position.x;

        // Cursor x as a fraction of the distance from minT to maxT.
        level = (Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 1, 103)).x - min) / (max - min);

        level = Mathf.Clamp01(level);
        i.fillAmount = level;
        // Zero fill writes -80 dB, which Start reads back as an empty fill.
        if (level == 0)
        {
            am.SetFloat(group, -80f);
            return;
        }

        // Fill 0.25 gives 60*0.25-60 = -45 dB.
        am.SetFloat(group, 60.0f * level - 60.0f);
        
    }
}
