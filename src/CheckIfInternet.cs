/*
 * Leaves its object active only while the device reports carrier-data or local-network
 * reachability; otherwise the object switches itself off on enable.
 */
using UnityEngine;

public class CheckIfInternet : MonoBehaviour
{
    private void OnEnable()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
   
    void Update()
    {
        
    }
}
