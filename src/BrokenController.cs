/*
 * Runs a one-use "clear a place" power-up and the look of its button. A click in Noraml asks for a
 * rewarded ad, and the reward callback sets CanBroken. A click in CanBroken calls TrashEnable,
 * which shows trash overlays on crowded places and sets Brokening. While Status is Brokening,
 * ManagerGame.PlaceClicked sends a tap on a crowded place to BrokenPlace, which resets that place
 * and sets BrokenUsed. Update re-reads Status every frame to style the button, so a state change
 * anywhere shows up on the next frame.
 */
using UnityEngine;

public class BrokenController : MonoBehaviour {

    /// <summary>
    /// Read every frame by Update to style the button, and by ManagerGame.PlaceClicked to decide
    /// whether a tap clears a place instead of dropping a piece.
    /// </summary>
    public BrokenStatus Status;

    /// <summary>
    /// The six place objects. TrashEnable compares each one's child count with 3, and BrokenPlace
    /// resets the PiecesCoordonates on the one whose name it is given.
    /// </summary>
    public GameObject top_place;
    public GameObject left_place;
    public GameObject right_place;
    public GameObject bottom_place;
    public GameObject bottom_place_right;
    public GameObject bottom_place_left;

    /// <summary>
    /// Overlays paired one-to-one with the places above. Each is shown only over a place that
    /// TrashEnable finds with more than three children.
    /// </summary>
    public GameObject top_Trash;
    public GameObject left_Trash;
    public GameObject right_Trash;
    public GameObject bottom_Trash;
    public GameObject bottom_Trash_right;
    public GameObject bottom_Trash_left;

    /// <summary>
    /// btn_Trash is dimmed through its CanvasGroup once the power-up is used. WaitAD and Ready are
    /// badges switched on or off by status.
    /// </summary>
    public GameObject btn_Trash;
    public GameObject btn_Trash_WaitAD;
    public GameObject btn_Trash_Ready;



	// Update is called once per frame
	void Update () {
        // Noraml shows the ad badge, CanBroken shows the ready badge, and Brokening shows neither.
        // BrokenUsed shows no badge and dims the button to 0.3 alpha.
        switch (this.Status)
        {
            case BrokenStatus.Noraml:
                this.btn_Trash.GetComponent<CanvasGroup>().alpha = 1.0f;
                this.btn_Trash_WaitAD.SetActive(true);
                this.btn_Trash_Ready.SetActive(false);
                break;
            case BrokenStatus.Brokening:
                this.btn_Trash.GetComponent<CanvasGroup>().alpha = 1.0f;
                this.btn_Trash_WaitAD.SetActive(false);
                this.btn_Trash_Ready.SetActive(false);
                break;
            case BrokenStatus.CanBroken:
                this.btn_Trash.GetComponent<CanvasGroup>().alpha = 1.0f;
                this.btn_Trash_WaitAD.SetActive(false);
                this.btn_Trash_Ready.SetActive(true);
                break;
            case BrokenStatus.BrokenUsed:
                this.btn_Trash.GetComponent<CanvasGroup>().alpha = 0.3f;
                this.btn_Trash_WaitAD.SetActive(false);
                this.btn_Trash_Ready.SetActive(false);
                break;
        }
	}

    public void TrashBtnClick()
    {
        // In Brokening a click hides the overlays and returns to CanBroken, so the player can back
        // out without spending the reward. BrokenUsed has no case, so later clicks do nothing.
        switch (this.Status)
        {
            case BrokenStatus.Noraml:
                //广告
                UnityADManager.instance.ShowRewarded();

                break;
            case BrokenStatus.Brokening:
                TrashDisable();

                this.Status = BrokenStatus.CanBroken;

                break;
            case BrokenStatus.CanBroken:
                TrashEnable();
                break;
        }
    }

    void Awake()
    {
        // Subscribes in Awake, so UnityADManager.instance must already exist when this object
        // wakes.
        UnityADManager.instance.OnVideoRewarded += Instance_OnVideoRewarded;
    }

    private void Instance_OnVideoRewarded(object sender, System.EventArgs e)
    {
        // Sets CanBroken whenever the reward event fires, whatever the current Status is.
        this.Status = BrokenStatus.CanBroken;
    }

    private void TrashEnable()
    {

        // A place qualifies only with more than three children, so 4 or more. Status becomes
        // Brokening if any of the six qualifies. If none does, Status stays CanBroken and no
        // overlay appears.
        if (top_place.transform.childCount > 3)
        {
            // Index 13 moves the overlay later in its parent's order, and UI draws later siblings
            // on top. TrashDisable puts it back at index 2.
            top_Trash.transform.SetSiblingIndex(13);
            top_Trash.SetActive(true);
            this.Status = BrokenStatus.Brokening;
        }


        if (left_place.transform.childCount > 3)
        {
            left_Trash.transform.SetSiblingIndex(13);
            left_Trash.SetActive(true);
            this.Status = BrokenStatus.Brokening;
        }                            

        if (right_place.transform.childCount > 3)
        {
            right_Trash.transform.SetSiblingIndex(13);
            right_Trash.SetActive(true);
            this.Status = BrokenStatus.Brokening;
        }

        if (bottom_place.transform.childCount > 3)
        {
            bottom_Trash.transform.SetSiblingIndex(13);
            bottom_Trash.SetActive(true);
            this.Status = BrokenStatus.Brokening;
        }

        if (bottom_place_right.transform.childCount > 3)
        {
            bottom_Trash_right.transform.SetSiblingIndex(13);
            bottom_Trash_right.SetActive(true);
            this.Status = BrokenStatus.Brokening;
        }

        if (bottom_place_left.transform.childCount > 3)
        {
            bottom_Trash_left.transform.SetSiblingIndex(13);
            bottom_Trash_left.SetActive(true);
            this.Status = BrokenStatus.Brokening;

        }

        

    }

    private void TrashDisable()
    {
        // Hides all six overlays whether or not they were shown. This runs both when the player
        // cancels and after a place is cleared.
        this.top_Trash.SetActive(false);
        this.left_Trash.SetActive(false);
        this.right_Trash.SetActive(false);
        this.bottom_Trash.SetActive(false);
        this.bottom_Trash_right.SetActive(false);
        this.bottom_Trash_left.SetActive(false);

        this.top_Trash.transform.SetSiblingIndex(2);
        this.left_Trash.transform.SetSiblingIndex(2);
        this.right_Trash.transform.SetSiblingIndex(2);
        this.bottom_Trash.transform.SetSiblingIndex(2);
        this.bottom_Trash_right.transform.SetSiblingIndex(2);
        this.bottom_Trash_left.transform.SetSiblingIndex(2);


    }

    /// <summary>
    /// Only the six exact place names reset a place. Any name at all still hides the overlays and
    /// sets BrokenUsed.
    /// </summary>
    public void BrokenPlace(string name)
    {


        if (name == "top_place")
        {
            this.top_place.GetComponent<PiecesCoordonates>().Reset();
        }
        if (name == "left_place")
        {
            this.left_place.GetComponent<PiecesCoordonates>().Reset();
        }
        if (name == "right_place")
        {
            this.right_place.GetComponent<PiecesCoordonates>().Reset();
        }
        if (name == "bottom_place")
        {
            this.bottom_place.GetComponent<PiecesCoordonates>().Reset();
        }

        if (name == "bottom_place_right")
        {
            this.bottom_place_right.GetComponent<PiecesCoordonates>().Reset();
        }
        if (name == "bottom_place_left")
        {
            this.bottom_place_left.GetComponent<PiecesCoordonates>().Reset();
        }


        TrashDisable();
        this.Status = BrokenStatus.BrokenUsed;
    }


}
