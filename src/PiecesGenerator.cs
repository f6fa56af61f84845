/*
 * Spawns the player's current piece under the pieceCurrent object and picks the piece previewed as
 * coming next. Each GeneratePieces call after the first uses the index chosen as next by the
 * previous call, so the preview matches what appears. It ends the game when the new piece's tag
 * already has a PlayerPrefs count of 6 or more.
 */
using UnityEngine;
using UnityEngine.UI;

public class PiecesGenerator : MonoBehaviour {

	public GameObject[] allPieces;
	public Vector2[] positionsOfPieces;
	public Vector2 startPosCurrentPiece;
	public GameObject clone;
	private int lastGeneratedPiece;
	private bool isFirstPiece;
	private int nextRand;
	private int rand;

	public static PiecesGenerator instance {get;set;}

	void Awake(){
		instance = this;
	}
	// Use this for initialization
	void Start () {
		isFirstPiece = true;
		GeneratePieces ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void GeneratePieces(){
        if (isFirstPiece) {

			// The int overload of Random.Range excludes the upper bound, giving 0 to Length-1.
			rand = Random.Range (0, allPieces.Length);
			isFirstPiece = false;
		} else
        {
			rand = nextRand;
		}
		clone = Instantiate (allPieces [rand]);

		clone.transform.SetParent(GameObject.Find ("pieceCurrent").transform);
		// positionsOfPieces is indexed in parallel with allPieces.
		clone.GetComponent<RectTransform> ().localPosition = positionsOfPieces [rand];
		clone.gameObject.name = "currentPiece";

		clone.gameObject.transform.localScale = new Vector3 (1f, 1f, 1f);
		if (clone.gameObject.tag.Contains ("two") == false) {
			// Sprite name is the tag plus the collection number: tag top_part_left in collection 2
			// loads top_part_left_2.
			clone.gameObject.GetComponent<Image> ().sprite = Resources.Load<Sprite> (clone.gameObject.tag + "_" + PlayerPrefs.GetInt ("currentCollection"));
		} else {
			clone.gameObject.transform.GetChild (0).GetComponent<Image> ().sprite = Resources.Load<Sprite> (clone.gameObject.transform.GetChild (0).gameObject.tag + "_" + PlayerPrefs.GetInt ("currentCollection"));
			clone.gameObject.transform.GetChild (1).GetComponent<Image> ().sprite = Resources.Load<Sprite> (clone.gameObject.transform.GetChild (1).gameObject.tag + "_" + PlayerPrefs.GetInt ("currentCollection"));
		}
		startPosCurrentPiece = positionsOfPieces [rand];
		lastGeneratedPiece = rand;

        nextRand = Random.Range(0, allPieces.Length);

		ManagerGame.instance.spriteNextPiece = Resources.Load<Sprite> ("CommingParts/" + allPieces[nextRand].tag);
		if (PlayerPrefs.GetInt (clone.gameObject.tag) >= 6)
			ManagerGame.instance.gameOver = true;

			
	}
}
