/*
 * Awake sets the static instance and takes SaveSlot.CurrentWorld as its world.
 */
using UnityEngine;

public class SceneInformation : MonoBehaviour
{
    public static SceneInformation instance;
    public World world;

    void Awake()
    {
        instance = this;
        world = SaveSlot.CurrentWorld;
    }
}
