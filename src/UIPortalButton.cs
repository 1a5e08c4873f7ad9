/*
 * OpenPortal shows the SessionM portal.
 */
using UnityEngine;

public class UIPortalButton : MonoBehaviour
{

    public void OpenPortal()
    {
        SessionM.GetInstance().ShowPortal();    
    }
}
