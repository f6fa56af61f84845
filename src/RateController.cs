using UnityEngine;

/// <summary>
/// Sits on "_250k_RateController", which stays active so that ManagerGame can find it; its first
/// child is the rate-the-game prompt.
/// </summary>
public class RateController : MonoBehaviour {

    public void EnableRate()
    {
        transform.GetChild(0).gameObject.SetActive(true);
    }
}
