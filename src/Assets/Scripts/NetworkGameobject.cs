/*
 * Copies a networked Active flag onto the GameObject's active state each time Fusion reports that
 * the property changed.
 */
using Fusion;
using UnityEngine;
using UnityEngine.Scripting;

public class NetworkGameobject : NetworkBehaviour
{
    [Networked(OnChanged = nameof(SetActive)), SerializeField]
    public bool Active { get; set; }

    [Preserve]
    public static void SetActive(Changed<NetworkGameobject> net)
    {
        var i = net.Behaviour;
        i.gameObject.SetActive(i.Active);
    }
}
