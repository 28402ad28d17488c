/*
 * Saved progress: a world list that starts with Hub plus the current world's index; static
 * CurrentWorld is not serialized.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SaveSlot
{
    public static World CurrentWorld;

    public int world;
    public List<World> worlds = new List<World>() { new World() { name = "Hub", Scene = "Hub" } };

    public World GetWorld(int index) => worlds[index];
}

[Serializable]
public class World
{
    public string name;
    public string Scene;
}
