/*
 * Drives the loading overlay: SetText changes its message, and FadeToUnload fades the group out
 * over 0.5 s, then unloads the WorldLoading scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WorldLoadingManager : MonoBehaviour
{
    public static WorldLoadingManager instance;
    public TextMeshProUGUI text;
    public CanvasGroup group;

    public void SetText(string content)
    {
        text.text = content;
    }

    public void FadeToUnload()
    {
        group.Group(false, 0.5f, () => SceneManager.UnloadSceneAsync("WorldLoading"));
    }
}
