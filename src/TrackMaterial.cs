/*
 * Holds the settings for one TrackMaterialType: the Material to render with, plus texture
 * rectangles, lengths, wall fractions and minimum heights for floor, wall, cave, hill and big-cave
 * surfaces, and water length, width and speed. TrackMaterialFactory indexes child objects carrying
 * this component by their type.
 */
using UnityEngine;

public class TrackMaterial : MonoBehaviour
{
    public const float TEXTURE_SIZE = 1024f;
    public TrackMaterialType type;
    public Material material;

    public Rect FloorTextureRect = new Rect(0f, 32f, 512f, 64f);
    public float FloorTextureLen = 32f;
    public float FloorTextureWall = 0.25f;
    public Rect WallTextureRect = new Rect(0f, 257f, 254f, 256f);
    public float WallTextureLen = 128f;
    public float WallTextureMinHeight = 200f;
    public Rect CaveTextureRect = new Rect(0f, 160f, 512f, 64f);
    public float CaveTextureLen = 32f;
    public float CaveTextureWall = 0.25f;
    public float WaterTextureLen = 64f;
    public float WaterTextureWidth = 64f;
    public Vector2 WaterSpeed = new Vector2(0.1f, 0.05f);
    public Rect HillTextureRect = new Rect(257f, 273f, 254f, 94f);
    public float HillTextureLen = 128f;
    public float HillTextureMinHeight = 200f;
    public Rect BigCaveTextureRect = new Rect(0f, 160f, 512f, 64f);
    public float BigCaveTextureLen = 32f;
    public float BigCaveTextureWall = 0.25f;
}
