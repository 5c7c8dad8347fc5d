/*
 * Base asset for animations that a CustomAnimator plays through its two Play overloads, one for
 * sprite renderers and one for UI graphics; both do nothing unless a subclass overrides them. The
 * static helpers let subclasses recolor, hide or show graphics and find a target by its object
 * name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Solutions.CustomAnimator
{
    public abstract class CustomAnimation : ScriptableObject
    {
        public virtual void Play(CustomAnimator animator, SpriteRenderer[] renderers)
        {
        }

        public virtual void Play(CustomAnimator animator, Graphic[] graphics)
        {
        }

        /// <summary>
        /// Marks the material dirty after setting the color so the graphic is rebuilt with it; a
        /// null graphic is skipped.
        /// </summary>
        protected static void ApplyColor(Graphic graphic, Color color)
        {
            if (graphic == null) return;

            graphic.color = color;
            graphic.SetMaterialDirty();
        }

        protected static void Deactivate(Graphic graphic)
        {
            if (graphic == null) return;

            // Hides the graphic by culling its canvas renderer rather than disabling the object;
            // the check avoids reassigning an unchanged flag.
            if (!graphic.canvasRenderer.cull)
                graphic.canvasRenderer.cull = true;
        }

        protected static void ActivateWithColor(Graphic graphic, Color color)
        {
            if (graphic == null) return;

            if (graphic.canvasRenderer.cull)
                graphic.canvasRenderer.cull = false;

            graphic.color = color;
            graphic.SetMaterialDirty();
        }

        protected static SpriteRenderer SearchByName(SpriteRenderer[] renderers, string objName)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                if (renderers[i].name == objName)
                    return renderers[i];
            }

            return null;
        }

        protected static Graphic SearchByName(Graphic[] graphics, string objName)
        {
            if (string.IsNullOrEmpty(objName))
                return null;

            for (int i = 0; i < graphics.Length; i++)
            {
                if (graphics[i].name == objName)
                    return graphics[i];
            }

            return null;
        }
    }
}
