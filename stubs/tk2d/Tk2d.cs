// Stand-in for 2D Toolkit (tk2d): sprites from sprite collections, text meshes, masks and the camera; nothing is drawn, sizes go to the renderers' bounds.
using System.Collections.Generic;
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    /// <summary>How much the camera enlarges: world units per screen pixel are 1 / ZoomFactor.</summary>
    public float ZoomFactor { get; set; } = 1f;
}

/// <summary>The size of a collection's pixels in world units.</summary>
public class tk2dSpriteCollectionSize
{
    internal float PixelsPerUnit = 1f;

    public static tk2dSpriteCollectionSize ForTk2dCamera(tk2dCamera camera)
    {
        return new tk2dSpriteCollectionSize { PixelsPerUnit = camera != null ? camera.ZoomFactor : 1f };
    }
}

/// <summary>A sprite collection: its textures and its sprites (name and size in world units), by id.</summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
    internal readonly List<KeyValuePair<string, Vector2>> Sprites = new List<KeyValuePair<string, Vector2>>();

    public string spriteCollectionName = string.Empty;
    public Texture[] textures = new Texture[0];
}

public class tk2dBaseSprite : MonoBehaviour
{
    private tk2dSpriteCollectionData _collection;
    private int _spriteId;
    private int _sortingOrder;

    public Vector3 scale { get; set; } = Vector3.one;

    /// <summary>The order among sprites drawn on the same layer; it is the renderer's sorting order.</summary>
    public int SortingOrder
    {
        get { return renderer != null ? renderer.sortingOrder : _sortingOrder; }
        set
        {
            _sortingOrder = value;
            if (renderer != null)
            {
                renderer.sortingOrder = value;
            }
        }
    }

    /// <summary>Adds a sprite showing a collection's sprite, with the MeshRenderer a sprite draws with.</summary>
    public static T AddComponent<T>(GameObject go, tk2dSpriteCollectionData spriteCollection, int spriteId) where T : tk2dBaseSprite
    {
        if (go.GetComponent<MeshRenderer>() == null)
        {
            go.AddComponent<MeshRenderer>();
        }
        var sprite = go.AddComponent<T>();
        sprite.SetSprite(spriteCollection, spriteId);
        return sprite;
    }

    public void SetSprite(tk2dSpriteCollectionData newCollection, int spriteId)
    {
        _collection = newCollection;
        _spriteId = spriteId;
        Build();
    }

    /// <summary>Shows the collection's sprite of that name; an unknown name is an error and changes nothing.</summary>
    public void SetSprite(string spriteName)
    {
        var id = _collection == null ? -1 : _collection.Sprites.FindIndex(s => s.Key == spriteName);
        if (id < 0)
        {
            Debug.LogError("SetSprite - Sprite not found in collection: " + spriteName);
            return;
        }
        SetSprite(_collection, id);
    }

    /// <summary>Rebuilds the sprite: its renderer's bounds take the sprite's size times scale.</summary>
    public void Build()
    {
        var meshRenderer = GetComponent<MeshRenderer>();
        if (meshRenderer == null || _collection == null || _spriteId < 0 || _spriteId >= _collection.Sprites.Count)
        {
            return;
        }
        var size = _collection.Sprites[_spriteId].Value;
        meshRenderer.bounds = new Bounds(transform.position, Vector3.Scale(Vector3.Scale(new Vector3(size.x, size.y, 0f), scale), transform.lossyScale));
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

/// <summary>A text mesh: keeps its text and colour; Commit would rebuild the mesh, which is not drawn here.</summary>
public class tk2dTextMesh : MonoBehaviour
{
    public string text { get; set; } = string.Empty;

    public Color color { get; set; } = Color.white;

    public void Commit()
    {
    }
}

/// <summary>A rectangular mask: Build gives its renderer, if any, bounds of the mask's size.</summary>
public class tk2dUIMask : MonoBehaviour
{
    public Vector2 size { get; set; } = Vector2.one;

    public void Build()
    {
        var meshRenderer = GetComponent<MeshRenderer>();
        if (meshRenderer != null)
        {
            meshRenderer.bounds = new Bounds(transform.position, Vector3.Scale(new Vector3(size.x, size.y, 0f), transform.lossyScale));
        }
    }
}

namespace tk2dRuntime
{
    public static class SpriteCollectionGenerator
    {
        /// <summary>Makes a collection of one sprite, named after the texture, cut from the region of the texture.</summary>
        public static tk2dSpriteCollectionData CreateFromTexture(Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
        {
            var data = new GameObject("SpriteCollection").AddComponent<tk2dSpriteCollectionData>();
            data.textures = new[] { texture };
            data.Sprites.Add(new KeyValuePair<string, Vector2>(texture.name, new Vector2(region.width / size.PixelsPerUnit, region.height / size.PixelsPerUnit)));
            return data;
        }
    }
}
