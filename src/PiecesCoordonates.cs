/*
 * Tracks the pieces attached as children of one board object and clears the board once enough are
 * placed. Start maps twelve slot names to positions from listCoordonates, marks each slot free in
 * coordonatesChecker and deletes the matching PlayerPrefs occupancy counts. FixedUpdate counts one
 * new child per physics step, adding two for a two-piece child and one otherwise; at a tally of 11
 * it reports the completed place to ManagerGame, plays an effect and undoes the children's counts.
 * Reset undoes counts the same way on demand, and both read the twoX flags, which this class only
 * clears.
 */
using System.Collections.Generic;
using UnityEngine;

public class PiecesCoordonates : MonoBehaviour {
	public Vector2[] listCoordonates;
	/// <summary>
	/// Slot name to board position, filled in Start from listCoordonates.
	/// </summary>
	public Dictionary<string, Vector2> coordonates;
	/// <summary>
	/// Slot name to occupied flag; the indexer writes in Reset and FixedUpdate add a new key if a
	/// tag is not among the twelve set in Start.
	/// </summary>
	public Dictionary<string, bool> coordonatesChecker;

	/// <summary>
	/// Set in Awake so other scripts can reach the board; if several exist, the last one to wake is
	/// kept.
	/// </summary>
	public static PiecesCoordonates instance {get;set;}
	private bool check;

	/// <summary>
	/// Index of the next child to count; children below it have already been tallied.
	/// </summary>
	public int nAttachedPieces;
	/// <summary>
	/// Piece tally: two for each two-piece child, one for any other child.
	/// </summary>
	public int nOfPieces;
	/// <summary>
	/// Scratch value for each read, decrement and write of a PlayerPrefs count.
	/// </summary>
	private int nOcuppiedParts;
	public bool twoBottom;
	public bool twoTop;
	public bool twoLeft;
	public bool twoRight;
	public void Reset(){
		// Skips children 0 and 1 and the last child. Destroy only takes effect at the end of the
		// frame, so child indices stay stable through the loop.
		for (int i = 2; i < gameObject.transform.childCount - 1; i++) {
			if (gameObject.transform.GetChild (i).gameObject.tag.Contains ("two")) {
				// A two-piece releases its own key and the keys named by its two sub-pieces' tags;
				// a missing key reads as 0 and so drops to -1.
				nOcuppiedParts = PlayerPrefs.GetInt(gameObject.transform.GetChild (i).gameObject.tag) - 1;
				PlayerPrefs.SetInt (gameObject.transform.GetChild (i).gameObject.tag, nOcuppiedParts);
				nOcuppiedParts = PlayerPrefs.GetInt(gameObject.transform.GetChild (i).gameObject.transform.GetChild(0).gameObject.tag) - 1;
				PlayerPrefs.SetInt (gameObject.transform.GetChild (i).gameObject.transform.GetChild(0).gameObject.tag, nOcuppiedParts);
				nOcuppiedParts = PlayerPrefs.GetInt(gameObject.transform.GetChild (i).gameObject.transform.GetChild(1).gameObject.tag) - 1;
				PlayerPrefs.SetInt (gameObject.transform.GetChild (i).gameObject.transform.GetChild(1).gameObject.tag, nOcuppiedParts);
				coordonatesChecker [gameObject.transform.GetChild (i).gameObject.tag] = false;
				coordonatesChecker [gameObject.transform.GetChild (i).gameObject.transform.GetChild(0).gameObject.tag] = false;
				coordonatesChecker [gameObject.transform.GetChild (i).gameObject.transform.GetChild(1).gameObject.tag] = false;
			} else {
				// The single parts of a row or side hold one count on the two-part key covering it,
				// taken once by the twoX flag; the first of them released gives it back.
				nOcuppiedParts = PlayerPrefs.GetInt(gameObject.transform.GetChild (i).gameObject.tag) - 1;
				PlayerPrefs.SetInt (gameObject.transform.GetChild (i).gameObject.tag, nOcuppiedParts);
				coordonatesChecker [gameObject.transform.GetChild (i).gameObject.tag] = false;
				if (gameObject.transform.GetChild (i).gameObject.tag.Contains ("bottom") && twoBottom) {
					nOcuppiedParts = PlayerPrefs.GetInt("two_pieces_bottom") - 1;
					PlayerPrefs.SetInt ("two_pieces_bottom", nOcuppiedParts);
					coordonatesChecker ["two_pieces_bottom"] = false;
					twoBottom = false;
				} else if (gameObject.transform.GetChild (i).gameObject.tag.Contains ("middle") && gameObject.transform.GetChild (i).gameObject.tag.Contains ("left") && twoLeft) {
					nOcuppiedParts = PlayerPrefs.GetInt("two_pieces_left") - 1;
					PlayerPrefs.SetInt ("two_pieces_left", nOcuppiedParts);
					coordonatesChecker ["two_pieces_left"] = false;
					twoLeft = false;

				} else if (gameObject.transform.GetChild (i).gameObject.tag.Contains ("middle") && gameObject.transform.GetChild (i).gameObject.tag.Contains ("right") && twoRight) {
					nOcuppiedParts = PlayerPrefs.GetInt("two_pieces_right") - 1;
					PlayerPrefs.SetInt ("two_pieces_right", nOcuppiedParts);
					coordonatesChecker ["two_pieces_right"] = false;
					twoRight = false;
				} else if (gameObject.transform.GetChild (i).gameObject.tag.Contains ("top") && twoTop) {
					nOcuppiedParts = PlayerPrefs.GetInt("two_pieces_top") - 1;
					PlayerPrefs.SetInt ("two_pieces_top", nOcuppiedParts);
					coordonatesChecker ["two_pieces_top"] = false;
					twoTop = false;
				}
			}
			Destroy (gameObject.transform.GetChild (i).gameObject);
		}
		// With both tallies at zero, FixedUpdate counts the remaining children again from index 0.
		nAttachedPieces = 0;
		nOfPieces = 0;
		PlayerPrefs.Save ();
	}

	void Awake(){
		instance = this;
	}

	void Start(){
		coordonates = new Dictionary<string, Vector2> ();
		coordonatesChecker = new Dictionary<string, bool> ();
		// listCoordonates needs at least 12 entries in exactly this slot order, or the index
		// throws.
		coordonates.Add ("top_part_left", listCoordonates[0]);
		coordonates.Add ("top_part_right", listCoordonates[1]);
		coordonates.Add ("middle_part_right", listCoordonates[2]);
		coordonates.Add ("middle_part_left", listCoordonates[3]);
		coordonates.Add ("bottom_part_left", listCoordonates[4]);
		coordonates.Add ("middle_part_right_second", listCoordonates[5]);
		coordonates.Add ("middle_part_left_second", listCoordonates[6]);
		coordonates.Add ("bottom_part_right", listCoordonates[7]);
		coordonates.Add ("two_pieces_top", listCoordonates[8]);
		coordonates.Add ("two_pieces_left", listCoordonates[9]);
		coordonates.Add ("two_pieces_bottom", listCoordonates[10]);
		coordonates.Add ("two_pieces_right", listCoordonates[11]);

		coordonatesChecker.Add ("top_part_left", false);
        coordonatesChecker.Add ("top_part_right", false);
		coordonatesChecker.Add ("middle_part_right", false);
		coordonatesChecker.Add ("middle_part_left", false);
		coordonatesChecker.Add ("bottom_part_right", false);
		coordonatesChecker.Add ("middle_part_right_second", false);
		coordonatesChecker.Add ("middle_part_left_second", false);
		coordonatesChecker.Add ("bottom_part_left", false);
		coordonatesChecker.Add ("two_pieces_top", false);
		coordonatesChecker.Add ("two_pieces_left", false);
		coordonatesChecker.Add ("two_pieces_bottom", false);
		coordonatesChecker.Add ("two_pieces_right", false);
		// Deleting the keys makes every occupancy count read as 0 again for this run.
		PlayerPrefs.DeleteKey ("top_part_left");
		PlayerPrefs.DeleteKey ("top_part_right");
		PlayerPrefs.DeleteKey ("middle_part_right");
		PlayerPrefs.DeleteKey ("middle_part_left");
		PlayerPrefs.DeleteKey ("bottom_part_right");
		PlayerPrefs.DeleteKey ("middle_part_right_second");
		PlayerPrefs.DeleteKey ("middle_part_left_second");
		PlayerPrefs.DeleteKey ("bottom_part_left");
		PlayerPrefs.DeleteKey ("two_pieces_top");
		PlayerPrefs.DeleteKey ("two_pieces_left");
		PlayerPrefs.DeleteKey ("two_pieces_bottom");
		PlayerPrefs.DeleteKey ("two_pieces_right");

	}

	void FixedUpdate(){
		
		// Only one child is counted per physics step, so pieces added together are tallied over
		// consecutive steps: children tagged two, single, two give 2, 3, then 5.
		if (transform.childCount > nAttachedPieces) {
			if (transform.GetChild (nAttachedPieces).tag.Contains ("two")) {
				
				nAttachedPieces++;
				nOfPieces+=2;
			} else if (!transform.GetChild (nAttachedPieces).tag.Contains ("two")) {
				
				nAttachedPieces++;
				nOfPieces++;
			}
		}
			
		// The check runs every step, so the tally is reset below in the same step to make it fire
		// once per completion.
		if (nOfPieces >= 11) {
			ManagerGame.instance.CompleteOnePlace ();
			// Looks up the effect controller by object name at each completion and keys the effect
			// on this board's name.
			GameObject.Find ("ParticleSystemController").GetComponent<ParticleSystemController> ().PlaceEffect (gameObject.name, "CompletePiece");
			Debug.Log (gameObject.name);
			// Clears children from index 3 on and undoes their counts the same way Reset does.
			// Each is detached too, so that a later physics step in this frame does not count it
			// again; the next child then stands at index i. Both tallies then restart at zero.
			for (int i = 3; i < gameObject.transform.childCount; i++) {
				if (gameObject.transform.GetChild (i).gameObject.tag.Contains ("two")) {
					nOcuppiedParts = PlayerPrefs.GetInt(gameObject.transform.GetChild (i).gameObject.tag) - 1;
					PlayerPrefs.SetInt (gameObject.transform.GetChild (i).gameObject.tag, nOcuppiedParts);
					nOcuppiedParts = PlayerPrefs.GetInt(gameObject.transform.GetChild (i).gameObject.transform.GetChild(0).gameObject.tag) - 1;
					PlayerPrefs.SetInt (gameObject.transform.GetChild (i).gameObject.transform.GetChild(0).gameObject.tag, nOcuppiedParts);
					nOcuppiedParts = PlayerPrefs.GetInt(gameObject.transform.GetChild (i).gameObject.transform.GetChild(1).gameObject.tag) - 1;
					PlayerPrefs.SetInt (gameObject.transform.GetChild (i).gameObject.transform.GetChild(1).gameObject.tag, nOcuppiedParts);
					coordonatesChecker [gameObject.transform.GetChild (i).gameObject.tag] = false;
					coordonatesChecker [gameObject.transform.GetChild (i).gameObject.transform.GetChild(0).gameObject.tag] = false;
					coordonatesChecker [gameObject.transform.GetChild (i).gameObject.transform.GetChild(1).gameObject.tag] = false;
				} else {
					nOcuppiedParts = PlayerPrefs.GetInt(gameObject.transform.GetChild (i).gameObject.tag) - 1;
					PlayerPrefs.SetInt (gameObject.transform.GetChild (i).gameObject.tag, nOcuppiedParts);
					coordonatesChecker [gameObject.transform.GetChild (i).gameObject.tag] = false;
					if (gameObject.transform.GetChild (i).gameObject.tag.Contains ("bottom") && twoBottom) {
						nOcuppiedParts = PlayerPrefs.GetInt("two_pieces_bottom") - 1;
						PlayerPrefs.SetInt ("two_pieces_bottom", nOcuppiedParts);
						coordonatesChecker ["two_pieces_bottom"] = false;
						twoBottom = false;
					} else if (gameObject.transform.GetChild (i).gameObject.tag.Contains ("middle") && gameObject.transform.GetChild (i).gameObject.tag.Contains ("left") && twoLeft) {
						nOcuppiedParts = PlayerPrefs.GetInt("two_pieces_left") - 1;
						PlayerPrefs.SetInt ("two_pieces_left", nOcuppiedParts);
						coordonatesChecker ["two_pieces_left"] = false;
						twoLeft = false;

					} else if (gameObject.transform.GetChild (i).gameObject.tag.Contains ("middle") && gameObject.transform.GetChild (i).gameObject.tag.Contains ("right") && twoRight) {
						nOcuppiedParts = PlayerPrefs.GetInt("two_pieces_right") - 1;
						PlayerPrefs.SetInt ("two_pieces_right", nOcuppiedParts);
						coordonatesChecker ["two_pieces_right"] = false;
						twoRight = false;
					} else if (gameObject.transform.GetChild (i).gameObject.tag.Contains ("top") && twoTop) {
						nOcuppiedParts = PlayerPrefs.GetInt("two_pieces_top") - 1;
						PlayerPrefs.SetInt ("two_pieces_top", nOcuppiedParts);
						coordonatesChecker ["two_pieces_top"] = false;
						twoTop = false;
					}
				}
				Destroy (gameObject.transform.GetChild (i).gameObject);
				gameObject.transform.GetChild (i--).SetParent (null);
			}
			nAttachedPieces = 0;
			nOfPieces = 0;
			PlayerPrefs.Save ();

		}
	}
}
