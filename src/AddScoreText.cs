using UnityEngine;

/// <summary>
/// Shows the "+1" label of a placed single-part piece; the label is the piece's last child.
/// </summary>
public class AddScoreText : MonoBehaviour {

    public void AddScoreAnim()
    {
        transform.GetChild(transform.childCount - 1).gameObject.SetActive(true);
    }
}
