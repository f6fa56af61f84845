using UnityEngine;

/// <summary>
/// Shows the "+2" label of a placed two-part piece; the label is the piece's last child, after the
/// two parts.
/// </summary>
public class AddScoreTextDouble : MonoBehaviour {

    public void AddScoreAnim()
    {
        transform.GetChild(transform.childCount - 1).gameObject.SetActive(true);
    }
}
