// The editor's part for the [ExecuteInEditMode] builders, and no more: it makes the object that a
// builder sits on, with its prefabs and CSV, calls Create() as the Unity editor does on a selected
// object, and prints what was built.
using System.IO;
using UnityEngine;

public static class Editor
{
    public static int Run(string tilesPath, string wallsPath)
    {
        string tiles = File.ReadAllText(tilesPath);
        foreach (bool animFlag in new[] { false, true }) {
            CreateFieldTiles field = Tiles(tiles, animFlag);
            field.Create();
            Engine.Print("CreateFieldTiles" + (animFlag ? " with animFlag" : "") + ": " + field.transform.childCount + " tiles");
            for (int i = 0; i < field.transform.childCount; i++) {
                GameObject tile = field.transform.GetChild(i).gameObject;
                tk2dAnimatedSprite anim = tile.GetComponent<tk2dAnimatedSprite>();
                Engine.Print("  " + tile.name + " " + tile.transform.localPosition
                    + (anim != null ? " clip " + anim.clipId : " sprite " + tile.GetComponent<tk2dSprite>().spriteId));
            }
        }

        CreateFieldWalls walls = Walls(File.ReadAllText(wallsPath));
        walls.Create();
        Engine.Print("CreateFieldWalls: " + walls.transform.childCount + " walls");
        for (int i = 0; i < walls.transform.childCount; i++) {
            BoxCollider box = (BoxCollider)walls.transform.GetChild(i).gameObject.collider;
            Engine.Print("  " + box.name + " size " + box.size + " center " + box.center);
        }

        // CreateInstance swaps each child for the prefab of its name, in a new sibling of the same name.
        GameObject level = new GameObject("Level");
        GameObject props = Obj("Props", level);
        Sprite(Obj("Rock", props), new Vector3(2, 2, 1)).transform.localPosition = new Vector3(1, 0, 0);
        Obj("Tree", props).transform.localPosition = new Vector3(0, 2, 0);
        Obj("Bush", props).transform.localPosition = new Vector3(3, 1, 0);
        CreateInstance instance = props.AddComponent<CreateInstance>();
        instance.prefab01 = Sprite(Prefab("Rock"), Vector3.one);
        instance.prefab02 = Prefab("Tree");
        instance.Create();
        Transform copy = level.transform.GetChild(1);
        Engine.Print("CreateInstance: " + copy.name + " with " + copy.childCount + " copies");
        for (int i = 0; i < copy.childCount; i++)
            Engine.Print("  " + copy.GetChild(i).name + " " + copy.GetChild(i).localPosition);

        GameObject grid = new GameObject("Grid");
        CreateObjectTest test = grid.AddComponent<CreateObjectTest>();
        test.spritePrefab = Sprite(Prefab("Tile"), Vector3.one);
        test.Create();
        Engine.Print("CreateObjectTest: " + grid.transform.childCount + " children, first " + grid.transform.GetChild(0).name
            + ", last " + grid.transform.GetChild(grid.transform.childCount - 1).name);
        return 0;
    }

    /// <summary>An object with CreateFieldTiles on the CSV; with animFlag its tile prefab is animated.</summary>
    public static CreateFieldTiles Tiles(string csv, bool animFlag)
    {
        CreateFieldTiles field = new GameObject("FieldTiles").AddComponent<CreateFieldTiles>();
        GameObject tile = Prefab("Tile");
        if (animFlag)
            tile.AddComponent<tk2dAnimatedSprite>();
        else
            tile.AddComponent<tk2dSprite>();
        field.spritePrefab = tile;
        field.spritePrefab2 = Sprite(Prefab("Ground"), Vector3.one);
        field.zeroId = 7;
        field.offset = 10;
        field.animFlag = animFlag;
        field.csvFile = new TextAsset(csv);
        return field;
    }

    /// <summary>An object with CreateFieldWalls on the CSV.</summary>
    public static CreateFieldWalls Walls(string csv)
    {
        CreateFieldWalls walls = new GameObject("FieldWalls").AddComponent<CreateFieldWalls>();
        walls.wallPrefab = Prefab("Wall");
        walls.wallPrefab.AddComponent<BoxCollider>();
        walls.csvFile = new TextAsset(csv);
        return walls;
    }

    static GameObject Obj(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>A prefab: kept under an inactive holder, as assets are not in the scene.</summary>
    static GameObject Prefab(string name)
    {
        GameObject holder = new GameObject("Prefabs");
        holder.SetActiveRecursively(false);
        return Obj(name, holder);
    }

    static GameObject Sprite(GameObject go, Vector3 scale)
    {
        go.AddComponent<tk2dSprite>().scale = scale;
        return go;
    }
}
