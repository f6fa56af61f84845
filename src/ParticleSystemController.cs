/*
 * Holds effect objects for six places and for level completion. It replays an effect by switching
 * the object off and then on, so an effect that starts on enable restarts even if it is already
 * active. ManagerGame calls CompleteLevelEffect when the progress bar fills, and calls PlaceEffect
 * with type CleanPiece when a place is cleared.
 */
using UnityEngine;

public class ParticleSystemController : MonoBehaviour {

    #region Variable define
    /// <summary>
    /// One effect per place for each type. Each field name starts with the place object name that
    /// PlaceEffect matches.
    /// </summary>
    public GameObject top_place_CompletePiece;
    public GameObject left_place_CompletePiece;
    public GameObject right_place_CompletePiece;
    public GameObject bottom_place_CompletePiece;
    public GameObject bottom_place_right_CompletePiece;
    public GameObject bottom_place_left_CompletePiece;

    public GameObject top_place_CleanPiece;
    public GameObject left_place_CleanPiece;
    public GameObject right_place_CleanPiece;
    public GameObject bottom_place_CleanPiece;
    public GameObject bottom_place_right_CleanPiece;
    public GameObject bottom_place_left_CleanPiece;

    public GameObject CompleteLevel_1;
    public GameObject CompleteLevel_2;
    public GameObject CompleteLevel_3;
    #endregion

    /// <summary>
    /// Restarts all three level-complete effects together, in a fixed order.
    /// </summary>
    public void CompleteLevelEffect()
    {
        this.CompleteLevel_1.SetActive(false);
        this.CompleteLevel_1.SetActive(true);

        this.CompleteLevel_2.SetActive(false);
        this.CompleteLevel_2.SetActive(true);

        this.CompleteLevel_3.SetActive(false);
        this.CompleteLevel_3.SetActive(true);
    }

    /// <summary>
    /// mName must be one of the six exact place names, and mType either CompletePiece or
    /// CleanPiece. Any other value matches no branch, so nothing plays. The checks are separate
    /// ifs, but the names are distinct, so at most one effect restarts per call.
    /// </summary>
    public void PlaceEffect(string mName, string mType)
    {
        if (mType == "CompletePiece")
        {
            if (mName == "top_place")
            {
                this.top_place_CompletePiece.SetActive(false);
                this.top_place_CompletePiece.SetActive(true);
            }
            if (mName == "left_place")
            {
                this.left_place_CompletePiece.SetActive(false);
                this.left_place_CompletePiece.SetActive(true);
            }
            if (mName == "right_place")
            {
                this.right_place_CompletePiece.SetActive(false);
                this.right_place_CompletePiece.SetActive(true);
            }
            if (mName == "bottom_place")
            {
                this.bottom_place_CompletePiece.SetActive(false);
                this.bottom_place_CompletePiece.SetActive(true);
            }
            if (mName == "bottom_place_right")
            {
                this.bottom_place_right_CompletePiece.SetActive(false);
                this.bottom_place_right_CompletePiece.SetActive(true);
            }
            if (mName == "bottom_place_left")
            {
                this.bottom_place_left_CompletePiece.SetActive(false);
                this.bottom_place_left_CompletePiece.SetActive(true);
            }
        }


        // Uses the same six names as the block above, restarting the clean effect for the matching
        // place.
        if (mType == "CleanPiece")
        {
            if (mName == "top_place")
            {
                this.top_place_CleanPiece.SetActive(false);
                this.top_place_CleanPiece.SetActive(true);
            }
            if (mName == "left_place")
            {
                this.left_place_CleanPiece.SetActive(false);
                this.left_place_CleanPiece.SetActive(true);
            }
            if (mName == "right_place")
            {
                this.right_place_CleanPiece.SetActive(false);
                this.right_place_CleanPiece.SetActive(true);
            }
            if (mName == "bottom_place")
            {
                this.bottom_place_CleanPiece.SetActive(false);
                this.bottom_place_CleanPiece.SetActive(true);
            }
            if (mName == "bottom_place_right")
            {
                this.bottom_place_right_CleanPiece.SetActive(false);
                this.bottom_place_right_CleanPiece.SetActive(true);
            }
            if (mName == "bottom_place_left")
            {
                this.bottom_place_left_CleanPiece.SetActive(false);
                this.bottom_place_left_CleanPiece.SetActive(true);
            }
        }
    }

}
