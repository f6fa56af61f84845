using UnityEngine;

/// <summary>
/// The special promotion offer panel shown for a locked collection. It sets no flag:
/// IsDownloadPromotionGame unlocks the collections only where it is already saved.
/// </summary>
public class SpecialPromotionController : MonoBehaviour {

    public void Enable()
    {
        gameObject.SetActive(true);
    }
}
