/*
 * When the player is initialized, spawns them at the primary portal's position and fades out the
 * loading screen.
 */
using UnityEngine;

public class HubManager : MonoBehaviour
{
    public VoidPortalScript primaryPortal;

    void Start()
    {
        Player.OnInitialized += Init;
    }

    private void OnDestroy()
    {
        Player.OnInitialized -= Init;
    }

    public void Init(Player player)
    {
        Player.OnSpawn?.Invoke(primaryPortal.transform.position);
        WorldLoadingManager.instance.FadeToUnload();
    }
}
