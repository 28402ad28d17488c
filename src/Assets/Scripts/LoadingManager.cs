/*
 * Static player settings; SetName stores a submitted name and CONNECTED checks network
 * reachability.
 */
using UnityEngine;

public class LoadingManager : MonoBehaviour
{
    public static bool PLAYING_ONLINE;
    public static bool CONNECTED => Application.internetReachability != NetworkReachability.NotReachable;
    public static string PLAYER_NAME;
    public static string PLAYER_ID = "Player";

    public void SetName(string name) => PLAYER_NAME = name;
}
