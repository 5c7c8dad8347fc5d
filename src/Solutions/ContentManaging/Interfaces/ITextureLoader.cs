/*
 * Texture-loading contract: Init receives an ITextureService, and CreateAtlas gets view and pool
 * counts plus thumbnail and grid sizes. Unload, GetTexture, AddThumbToAtlas and UpdateTextureSize
 * each take an int index, while Load takes a provider id, the TexturedFile and a target size, and
 * GetAtlasTexture returns the atlas as one Texture.
 */
using Solutions.ContentManaging.Models;
using UnityEngine;

namespace Solutions.ContentManaging.Interfaces
{
    public interface ITextureLoader
    {
        void Init(ITextureService textureService);

        void CreateAtlas(
            int viewSize,
            int poolSize,
            Vector2Int thumbSize,
            Vector2Int gridSize);

        Texture GetAtlasTexture();

        Texture2D GetTexture(int index);

        void Unload(int index);

        void Load(string providerId, TexturedFile content, Vector2Int textureSize);

        void AddThumbToAtlas(int index);

        void Destroy();

        void UpdateTextureSize(int index, int width, int height);
    }
}
