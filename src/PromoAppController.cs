using UnityEngine;

/// <summary>
/// The promoted-app offer panel, hidden until a level ends.
/// </summary>
public class PromoAppController : MonoBehaviour {

    public void EnableADs()
    {
        gameObject.SetActive(true);
    }
}
