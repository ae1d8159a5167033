// What a level draws from its file, in the GameTemplate scene and in the Loader (which draws the level's background into
// a texture while the level loads): the hex grid's cell template (its tile sprite, whose atlas the HexTileSpriteTable
// gives per cell type and world) and the environment's object template (its sprite from the environment atlas, and the
// light effect that some world 4 objects turn on), with the background that the environment shows once loaded.
using TimeManagerEngine;
using UnityEngine;
using static Host.Inspector;

namespace Host
{
    public static partial class Scenes
    {
        static void LevelDrawing()
        {
            var cell = Prefab(Add<HexCell>("HexCell"));
            cell.Set("spriteTile", Sprite("Tile", cell.transform));
            Object.FindObjectOfType<HexGrid>().Set("cellPrefab", cell);

            var env = Object.FindObjectOfType<EnvironmentManager>();
            var obj = Prefab(Add<BaseEnvObject>("EnvObject"));
            obj.spriteEnvObject = obj.gameObject.AddComponent<tk2dSprite>();
            obj.gameObject.AddComponent<MeshRenderer>();
            obj.objectsEnvAtlas = new tk2dSpriteCollectionData();
            obj.objectsEnvAtlasWorld5 = new tk2dSpriteCollectionData();
            obj.effectLight = Sprite("EffectLight", obj.transform).gameObject;
            obj.effectLight.SetActive(false);
            env.baseEnvObjectPrefab = obj.gameObject;
            var background = Sprite("Background", env.transform);
            background.gameObject.SetActive(false);
            env.Set("_background", background.gameObject);
        }
    }
}
