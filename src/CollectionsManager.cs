/*
 * Shows either the locked or the unlocked version of three collection entries, based on the
 * PlayerPrefs flag IsDownloadPromotionGame. The flag is re-read every frame, so the entries switch
 * as soon as another script changes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionsManager : MonoBehaviour {

    public GameObject GO_0_Lock;
    public GameObject GO_1_Lock;
    public GameObject GO_2_Lock;

    public GameObject GO_0_Unlock;
    public GameObject GO_1_Unlock;
    public GameObject GO_2_Unlock;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // A missing key reads as the default 0, so collections stay locked until something stores
        // a nonzero value.
        if (PlayerPrefs.GetInt("IsDownloadPromotionGame", 0)==0)
        {
            this.GO_0_Lock.SetActive(true);
            this.GO_1_Lock.SetActive(true);
            this.GO_2_Lock.SetActive(true);

            this.GO_0_Unlock.SetActive(false);
            this.GO_1_Unlock.SetActive(false);
            this.GO_2_Unlock.SetActive(false);
        }
        else
        {
            this.GO_0_Lock.SetActive(false);
            this.GO_1_Lock.SetActive(false);
            this.GO_2_Lock.SetActive(false);

            this.GO_0_Unlock.SetActive(true);
            this.GO_1_Unlock.SetActive(true);
            this.GO_2_Unlock.SetActive(true);
        }
        
    }
}
