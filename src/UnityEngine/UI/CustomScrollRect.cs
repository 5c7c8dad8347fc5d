namespace UnityEngine.UI
{
    /// <summary>
    /// ScrollRect that tells whether its content overflows and can be scrolled from code, as by
    /// the hover areas at a list's edges.
    /// </summary>
    [AddComponentMenu("UI/Custom Scroll Rect", 37)]
    public class CustomScrollRect : ScrollRect
    {
        /// <summary>
        /// True when the content is taller than the view; the 0.01 absorbs rounding.
        /// </summary>
        public bool vScrollingNeeded
        {
            get { return content != null && content.rect.height * content.localScale.y > viewRect.rect.height + 0.01f; }
        }

        public bool hScrollingNeeded
        {
            get { return content != null && content.rect.width * content.localScale.x > viewRect.rect.width + 0.01f; }
        }

        /// <summary>
        /// Called every frame while scrolling: the content moves at direction, in units per
        /// second, through the inertia movement, and the movement type holds it at the ends.
        /// </summary>
        public void AutoScroll(Vector2 direction)
        {
            velocity = direction;
        }

        /// <summary>
        /// Stops the content where it is.
        /// </summary>
        public void AutoScrollEnd()
        {
            StopMovement();
        }
    }
}
