/*
 * Networked singleton: Spawned sets Instance, Save writes the current world's index into the
 * player's save file, and RPC_Chat passes text to Chat.OnChat on every peer.
 */
using Fusion;

public class GameManager : NetworkBehaviour
{
    public static GameManager Instance;

    public override void Spawned()
    {
        Instance = this;
    }

    public void Save()
    {
        var slot = SaveManager.HasKey(LoadingManager.PLAYER_ID) ? SaveManager.Load<SaveSlot>(LoadingManager.PLAYER_ID) : new SaveSlot();
        slot.world = slot.worlds.FindIndex(x => x.name == SaveSlot.CurrentWorld.name);
        SaveManager.Save(LoadingManager.PLAYER_ID, slot);
    }

    [Rpc(RpcSources.All, RpcTargets.All)]
    public void RPC_Chat(string text)
    {
        Chat.OnChat?.Invoke(text);
    }
}
