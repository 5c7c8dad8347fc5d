/*
 * Extends ITextureLoader with one call naming a game object and a texture-loaded callback, both as
 * strings.
 */
namespace Solutions.ContentManaging.Interfaces
{
    public interface IAndroidTextureLoader : ITextureLoader
    {
        void SetCallbackNames(string gameObject, string textureLoaded);
    }
}
