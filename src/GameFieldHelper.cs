/*
 * Converts between grid indices and world positions, scaling by field size per cell: column 4 sits
 * at world x 0, and y is inverted so a larger row index lies lower.
 */
using fruitmania.balls;
using UnityEngine;

public class GameFieldHelper
{
    public static Vector2 IndexToWorld(Index2D index, Vector2 fieldDimensions, float deltaX = 0, float deltaY = 0)
    {
        float worldPosX = (index.x - 4 + deltaX) * fieldDimensions.x / Field.WIDTH;
        float worldPosY = (Field.HEIGHT - index.y - 1 - 4 - deltaY) * fieldDimensions.y / Field.HEIGHT;
        return new Vector2(worldPosX, worldPosY);
    }

    public static Index2D WorldToIndex(Vector2 worldPos, Vector2 fieldDimensions)
    {
        int x = Mathf.RoundToInt(worldPos.x * Field.WIDTH / fieldDimensions.x) + 4;
        int y = -Mathf.RoundToInt(worldPos.y * Field.HEIGHT / fieldDimensions.y) + 4;
        return new Index2D(x, y);
    }
}
