/*
 * Lays out a pooled grid inside a scroll view: a fixed set of child rects is reused for
 * totalElements elements, and element i is drawn by child i modulo the pool size. A group is one
 * row when scrolling vertically and one column when scrolling horizontally. The constraintCount
 * setter derives the cell size from the viewport, sizes the content and places the children.
 * UpdatePoolItems turns scroll values into a window of visible groups, widened by
 * extraGroupsBefore and extraGroupsAfter, positions the pooled children and reports each element
 * through OnEnableChild. Unity's layout passes never move the children.
 */
using System;
using System.Linq;
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;

namespace UnityEngine.UI {
    [AddComponentMenu("Layout/Pooled Grid Layout Group", 152)]
    public class PooledGridLayoutGroup : LayoutGroup, IInspectorPopulable {
        public enum Corner {
            UpperLeft = 0,
            UpperRight = 1,
            LowerLeft = 2,
            LowerRight = 3
        }

        public enum Axis {
            Horizontal = 0,
            Vertical = 1
        }

        /// <summary>
        /// Gets the element index with true when the element falls inside the active range, or
        /// false for indices past totalElements in the last partial group.
        /// </summary>
        public Action<int, bool> OnEnableChild;

        [SerializeField, InspectorPopulated]
        private ScrollController scrollController;
        /// <summary>
        /// Its horizontal flag chooses the grouping axis everywhere; most members use it without a
        /// null check, so it must be populated.
        /// </summary>
        [SerializeField, InspectorPopulated]
        private CustomScrollRect scrollRect;

        [SerializeField]
        protected Corner m_StartCorner = Corner.UpperLeft;

        [SerializeField]
        protected Axis m_StartAxis = Axis.Horizontal;

        [SerializeField]
        protected Vector2 m_CellSize = new Vector2(100, 100);

        [SerializeField]
        protected Vector2 m_Spacing = Vector2.zero;

        /// <summary>
        /// When set and a parent exists, the constraintCount setter takes the viewport size from
        /// the parent and overwrites m_viewportHeight.
        /// </summary>
        [SerializeField]
        protected bool m_useParentAsViewport;

        [SerializeField]
        protected float m_viewportHeight = 300;

        /// <summary>
        /// Groups kept laid out before the first visible one, and after the last for
        /// extraGroupsAfter; both add to the pool size.
        /// </summary>
        [SerializeField]
        protected int extraGroupsBefore = 1;

        [SerializeField]
        protected int extraGroupsAfter = 1;

        /// <summary>
        /// x is the number of visible columns and y the number of visible rows; the setter keeps
        /// each at least 1.
        /// </summary>
        [SerializeField]
        protected Vector2 m_ConstraintCount = Vector2.one;

        /// <summary>
        /// The number of data elements, which may be far larger than the number of pooled children.
        /// </summary>
        [SerializeField]
        protected int m_totalElements;

        #region IInspectorPopulable implementation
        /// <summary>
        /// Takes the nearest ScrollController among the parents, including inactive ones, and the
        /// CustomScrollRect beneath it.
        /// </summary>
        public void PopulateOnInspector() {
            scrollController = GetComponentsInParent<ScrollController>(true).FirstOrDefault();
            scrollRect = scrollController.GetComponentInChildren<CustomScrollRect>(true);
        }
        #endregion

        public Corner startCorner {
            get { return m_StartCorner; }
            // LayoutGroup.SetProperty assigns the value and marks the layout dirty only when the
            // value changes.
            set { SetProperty(ref m_StartCorner, value); }
        }

        public Axis startAxis {
            get { return m_StartAxis; }
            set { SetProperty(ref m_StartAxis, value); }
        }

        public Vector2 cellSize {
            get { return m_CellSize; }
            set { SetProperty(ref m_CellSize, value); }
        }

        /// <summary>
        /// Rows needed for all elements; the -0.001 stops float error from rounding an exact
        /// multiple up: 12/4 gives 3, while 13/4 = 3.25 gives 4.
        /// </summary>
        public int cellCountY {
            get { return Mathf.CeilToInt(m_totalElements / m_ConstraintCount.x - 0.001f); }
        }

        public Vector2 spacing {
            get { return m_Spacing; }
            set { SetProperty(ref m_Spacing, value); }
        }

        public bool useParentAsViewport {
            get { return m_useParentAsViewport; }
            set { SetProperty(ref m_useParentAsViewport, value); }
        }

        public float viewportHeight {
            get { return m_viewportHeight; }
            set { SetProperty(ref m_viewportHeight, value); }
        }

        public Vector2 constraintCount {
            get { return m_ConstraintCount; }
            set {
                // Clamping to 1 keeps the divisions and gap counts below free of zero.
                value.x = Mathf.Max(1, value.x);
                value.y = Mathf.Max(1, value.y);

                float viewportWidth;

                if (m_useParentAsViewport && transform.parent) {
                    RectTransform viewportRect = transform.parent as RectTransform;

                    m_viewportHeight = viewportRect.rect.height;
                    viewportWidth = viewportRect.rect.width;
                } else {
                    viewportWidth = rectTransform.rect.width;
                }

                // One gap fewer than cells: with width 400, 3 columns and spacing 10, the gaps
                // total 20 and each cell is (400-20)/3 ≈ 126.7 wide.
                float totalSpacingWidth = (Mathf.FloorToInt(value.x - 1) * spacing.x);
                float cellSizeX = (viewportWidth - totalSpacingWidth) / value.x;

                float totalSpacingHeight = (Mathf.FloorToInt(value.y - 1) * spacing.y);
                // Reads viewportHeight, so the parent height stored above is used when
                // m_useParentAsViewport is set.
                float cellSizeY = (viewportHeight - totalSpacingHeight) / value.y;

                m_CellSize.x = cellSizeX;
                m_CellSize.y = cellSizeY;

                // The tracker marks anchors, position and size as driven by this group; every
                // anchor goes to the top-left corner (0,1).
                for (int i = 0; i < rectChildren.Count; i++) {
                    RectTransform rect = rectChildren[i];
                    m_Tracker.Add(this, rect, DrivenTransformProperties.Anchors | DrivenTransformProperties.AnchoredPosition | DrivenTransformProperties.SizeDelta);
                    rect.anchorMin = Vector2.up;
                    rect.anchorMax = Vector2.up;
                    rect.sizeDelta = cellSize;
                }

                SetProperty(ref m_ConstraintCount, value);

                // The content is resized first; SetCellsAlongAxis(1) then places child i in cell
                // i.
                UpdateRectTransformSize();
                SetCellsAlongAxis(1);
            }
        }

        /// <summary>
        /// Sets the content length along the scroll axis to groups × cell + gaps: with vertical
        /// scrolling, 10 elements in 3 columns give 4 rows, so cells of 100 and spacing 10 give
        /// 4×100 + 3×10 = 430.
        /// </summary>
        public void UpdateRectTransformSize() {
            Vector2 values = m_ConstraintCount;
            RectTransform.Axis mainAxis;

            float groupCount;
            float contentSize;

            if (scrollRect.horizontal) {
                mainAxis = RectTransform.Axis.Horizontal;

                groupCount = Mathf.Ceil(totalElements / values.y);
                contentSize = groupCount * cellSize.x + (groupCount - 1) * spacing.x;
            } else {
                mainAxis = RectTransform.Axis.Vertical;

                groupCount = Mathf.Ceil(totalElements / values.x);
                contentSize = groupCount * cellSize.y + (groupCount - 1) * spacing.y;
            }

            rectTransform.SetSizeWithCurrentAnchors(mainAxis, contentSize);
        }

        public int totalElements {
            get { return m_totalElements; }
            // Negative counts are stored as 0.
            set { SetProperty(ref m_totalElements, Mathf.Max(0, value)); }
        }

        /// <summary>
        /// x is the number of cells on screen and y adds the extra groups: 3 columns × 4 rows with
        /// one extra group on each side of vertical scrolling gives 12 and 12 + 2×3 = 18.
        /// </summary>
        public Vector2Int ViewAndPoolSize {
            get {
                int viewSize = (int)(constraintCount.x * constraintCount.y);
                int poolSize = (extraGroupsAfter + extraGroupsBefore) * groupSize;

                return new Vector2Int(viewSize, viewSize + poolSize);
            }
        }

        public Vector3Int ViewAndPoolSizeAndColumns {
            get {
                int viewSize = (int)(constraintCount.x * constraintCount.y);
                int poolSize = (extraGroupsAfter + extraGroupsBefore) * groupSize;

                return new Vector3Int(viewSize, viewSize + poolSize, (int)constraintCount.x);
            }
        }

        /// <summary>
        /// The grid's dimensions once the extra groups are added along the scroll axis: columns
        /// when scrolling horizontally, rows when scrolling vertically.
        /// </summary>
        public Vector2Int GridViewAndPoolSize {
            get {
                int extraGroupSize = extraGroupsAfter + extraGroupsBefore;

                if (scrollRect.horizontal) {
                    return new Vector2Int((int)constraintCount.x + extraGroupSize, (int)constraintCount.y);
                } else {
                    return new Vector2Int((int)constraintCount.x, (int)constraintCount.y + extraGroupSize);
                }
            }
        }

        /// <summary>
        /// Cells in one group, measured across the scroll axis.
        /// </summary>
        public int groupSize {
            get { return scrollRect.horizontal ? (int)m_ConstraintCount.y : (int)m_ConstraintCount.x; }
        }

        /// <summary>
        /// Groups visible at once, measured along the scroll axis.
        /// </summary>
        int groupOffset {
            get { return scrollRect.horizontal ? (int)m_ConstraintCount.x : (int)m_ConstraintCount.y; }
        }

        int totalGroups {
            get { return Mathf.CeilToInt((float)m_totalElements / groupSize); }
        }

        /// <summary>
        /// Groups past the first screenful, never negative: 4 groups with 3 visible leaves 1.
        /// </summary>
        int scrollableGroups {
            get { return Mathf.Max(0, totalGroups - groupOffset); }
        }

        public float cellRatio {
            get { return this.cellSize.x / this.cellSize.y; }
        }

        /// <summary>
        /// True when the window starting at currentGroup ends within groupsLeft of the end: 10
        /// groups, 3 visible, current 5 and groupsLeft 2 give 10 - 8 = 2 ≤ 2.
        /// </summary>
        public bool CurrentGroupBelongsToLastGroups(int currentGroup, int groupsLeft) {
            return totalGroups - (currentGroup + groupOffset) <= groupsLeft;
        }

        float GetSingleFixedScrollValues(Vector2 values) {
            return GetSingleScrollValue(GetFixedScrollValues(values));
        }

        /// <summary>
        /// Flips y only for a vertical rect with a vertical scrollbar; the flip undoes itself, so
        /// it serves both for reading values and for producing them.
        /// </summary>
        Vector2 GetFixedScrollValues(Vector2 values) {
            if (scrollRect && scrollRect.vertical && scrollRect.verticalScrollbar) {
                values.y = 1f - values.y;
            }

            return values;
        }

        float GetSingleScrollValue(Vector2 values) {
            if (scrollRect) {
                if (scrollRect.vertical) {
                    return values.y;
                } else {
                    return values.x;
                }
            }

            return 0;
        }

        /// <summary>
        /// True once the position passes half of one group's share: with 4 scrollable groups the
        /// threshold is 1/4/2 = 0.125; false when nothing scrolls.
        /// </summary>
        public bool CheckGotoBeginVisibility(Vector2 values) {
            if (scrollableGroups <= 0) {
                return false;
            }

            float fixedValue = GetSingleFixedScrollValues(values);
            float visibilityValue = 1f / scrollableGroups / 2f;

            return fixedValue > visibilityValue;
        }

        /// <summary>
        /// With 4 scrollable groups, a value of 0.6 rounds 2.4 to group 2; only the lower bound is
        /// clamped.
        /// </summary>
        public int GetGroupIndexByScrollValues(Vector2 values) {
            float valueFixed = GetSingleFixedScrollValues(values);
            int roundedValue = Mathf.RoundToInt(scrollableGroups * valueFixed);
            roundedValue = Mathf.Max(0, roundedValue);

            return roundedValue;
        }

        /// <summary>
        /// Element 7 with groups of 3 is in group floor(2.33) = 2.
        /// </summary>
        public int GetGroupIndexByElement(int elementIndex) {
            float division = elementIndex;
            division /= groupSize;

            return Mathf.FloorToInt(division);
        }

        /// <summary>
        /// The inverse of GetGroupIndexByScrollValues: element 7 with groups of 3 and 4 scrollable
        /// groups gives 2/4 = 0.5, flipped if needed; when nothing scrolls the zero vector is still
        /// flipped, giving y = 1.
        /// </summary>
        public Vector2 GetScrollValuesByElement(int elementIndex) {
            float group = GetGroupIndexByElement(elementIndex);
            int scrollableGroups = this.scrollableGroups;

            Vector2 values = Vector2.zero;

            if (scrollableGroups > 0) {
                float groupValue = Mathf.Clamp(group, 0, scrollableGroups) / scrollableGroups;

                if (scrollRect.vertical) {
                    values.y = groupValue;
                } else {
                    values.x = groupValue;
                }
            }

            return GetFixedScrollValues(values);
        }

        /// <summary>
        /// Lets the parameterless overload lay out the grid again at the last scroll position seen.
        /// </summary>
        Vector2 m_lastValues;
        public void UpdatePoolItems() {
            UpdatePoolItems(m_lastValues);
        }

        public void UpdatePoolItems(Vector2 values) {
            // With no children there is nothing to place, and m_lastValues is left unchanged.
            if (rectChildren.Count <= 0) {
                return;
            }

            m_lastValues = values;

            int groupIndex = GetGroupIndexByScrollValues(values);
            int viewGroupOffset = groupOffset;
            int numGroupSize = groupSize;

            // The end group is exclusive. With 3 columns, 4 visible rows and 30 elements there are
            // 10 groups, 6 of them scrollable; a value of 0.5 gives group 3, so lastGroup =
            // min(10, 3+4+1) = 8, the first group is 2 and elements 6 to 23 are laid out.
            int lastGroup = Mathf.Min(scrollableGroups + viewGroupOffset, groupIndex + (viewGroupOffset + extraGroupsAfter));
            lastGroup = Mathf.Min(totalGroups, lastGroup);

            int firstActiveGroup = Mathf.Max(0, groupIndex - extraGroupsBefore);
            int firstActiveElement = firstActiveGroup * numGroupSize;

            int lastRect = lastGroup * numGroupSize;

            // lastRect can pass totalElements in a partial last group: with 29 elements, lastRect
            // 30 reports element 29 as disabled.
            int lastActiveElement = Mathf.Min(m_totalElements, lastRect);

            UpdateRangeItems(lastRect, firstActiveElement, lastActiveElement);
        }

        void UpdateRangeItems(int lastRect, int firstActiveRect, int lastActiveRect) {
            int w, h;

            if (scrollRect.horizontal) {
                h = (int)m_ConstraintCount.y;
                w = Mathf.CeilToInt(m_totalElements / (float)h - 0.001f);
            } else {
                w = (int)m_ConstraintCount.x;
                h = Mathf.CeilToInt(m_totalElements / (float)w - 0.001f);
            }

            // Decodes the corner enum: %2 marks a right-hand start and /2 a lower start, so
            // LowerLeft (2) gives (0,1).
            int cornerX = (int)startCorner % 2;
            int cornerY = (int)startCorner / 2;

            int cellsPerMainAxis, actualCellCountX, actualCellCountY;

            if (startAxis == Axis.Horizontal) {
                cellsPerMainAxis = w;
                actualCellCountX = Mathf.Clamp(w, 1, rectChildren.Count);
                actualCellCountY = Mathf.Clamp(h, 1,
                    Mathf.CeilToInt(m_totalElements / (float)cellsPerMainAxis));
            } else {
                cellsPerMainAxis = h;
                actualCellCountY = Mathf.Clamp(h, 1, rectChildren.Count);
                actualCellCountX = Mathf.Clamp(w, 1,
                    Mathf.CeilToInt(m_totalElements / (float)cellsPerMainAxis));
            }

            // The block all elements would cover; GetStartOffset places it according to the
            // padding and child alignment.
            Vector2 requiredSpace = new Vector2(
                actualCellCountX * cellSize.x + (actualCellCountX - 1) * spacing.x,
                actualCellCountY * cellSize.y + (actualCellCountY - 1) * spacing.y
            );

            Vector2 startOffset = new Vector2(
                GetStartOffset(0, requiredSpace.x),
                GetStartOffset(1, requiredSpace.y)
            );

            // Element i is drawn by child i % viewCount. With whole-number constraint counts the
            // range scanned spans at most viewCount elements, so within one pass no two elements
            // share a child; there must be at least viewCount children.
            int viewCount = ViewAndPoolSize.y;

            for (int i = firstActiveRect; i < lastRect; i++) {
                if (i < lastActiveRect) {
                    OnEnableChild?.Invoke(i, true);

                    int rectChildIndex = i % viewCount;

                    int positionX;
                    int positionY;

                    // Cells fill along the main axis first: with 3 per row, element 7 goes in
                    // column 1, row 2.
                    if (startAxis == Axis.Horizontal) {
                        positionX = i % cellsPerMainAxis;
                        positionY = i / cellsPerMainAxis;
                    } else {
                        positionX = i / cellsPerMainAxis;
                        positionY = i % cellsPerMainAxis;
                    }

                    // Mirrors the position for right or lower start corners, across the rows or
                    // columns of all elements, not only of the pooled children.
                    if (cornerX == 1) {
                        positionX = actualCellCountX - 1 - positionX;
                    }

                    if (cornerY == 1) {
                        positionY = actualCellCountY - 1 - positionY;
                    }

                    SetChildAlongAxis(rectChildren[rectChildIndex], 0, startOffset.x + (cellSize[0] + spacing[0]) * positionX, cellSize[0]);
                    SetChildAlongAxis(rectChildren[rectChildIndex], 1, startOffset.y + (cellSize[1] + spacing[1]) * positionY, cellSize[1]);
                } else {
                    OnEnableChild?.Invoke(i, false);
                }
            }
        }

        /// <summary>
        /// Min and preferred width both fit constraintCount.x columns: 3 columns of 100 with
        /// spacing 10 and no padding give 320.
        /// </summary>
        public override void CalculateLayoutInputHorizontal() {
            base.CalculateLayoutInputHorizontal();

            int minColumns = 0;
            int preferredColumns = 0;

            minColumns = preferredColumns = (int)m_ConstraintCount.x;

            SetLayoutInputForAxis(
                padding.horizontal + (cellSize.x + spacing.x) * minColumns - spacing.x,
                padding.horizontal + (cellSize.x + spacing.x) * preferredColumns - spacing.x,
                -1, 0
            );
        }

        /// <summary>
        /// Height is taken from the pooled children, not from totalElements: 18 children in 3
        /// columns make 6 rows, so 6×110 - 10 = 650.
        /// </summary>
        public override void CalculateLayoutInputVertical() {
            int minRows = 0;
            minRows = Mathf.CeilToInt(rectChildren.Count / m_ConstraintCount.x - 0.001f);

            float minSpace = padding.vertical + (cellSize.y + spacing.y) * minRows - spacing.y;
            SetLayoutInputForAxis(minSpace, minSpace, -1, 1);
        }

        public override void SetLayoutHorizontal() {
        }

        public override void SetLayoutVertical() {
        }

        /// <summary>
        /// Axis 0 only anchors and sizes the first GetButtonsUsedQuantity children; any other axis
        /// places every child by its own index, as if child i showed element i.
        /// </summary>
        void SetCellsAlongAxis(int axis) {
            if (axis == 0) {
                int buttonsUsedQuantity = scrollController.GetButtonsUsedQuantity();

                for (int i = 0; i < buttonsUsedQuantity; i++) {
                    RectTransform rect = rectChildren[i % buttonsUsedQuantity];
                    m_Tracker.Add(this, rect, DrivenTransformProperties.Anchors | DrivenTransformProperties.AnchoredPosition | DrivenTransformProperties.SizeDelta);
                    rect.anchorMin = Vector2.up;
                    rect.anchorMax = Vector2.up;

                    rect.sizeDelta = cellSize;
                }

                return;
            }

            int w, h;

            if (scrollRect.horizontal) {
                h = (int)m_ConstraintCount.y;
                w = Mathf.CeilToInt(m_totalElements / (float)h - 0.001f);
            } else {
                w = (int)m_ConstraintCount.x;
                h = Mathf.CeilToInt(m_totalElements / (float)w - 0.001f);
            }

            int cornerX = (int)startCorner % 2;
            int cornerY = (int)startCorner / 2;

            int cellsPerMainAxis, actualCellCountX, actualCellCountY;
            if (startAxis == Axis.Horizontal) {
                cellsPerMainAxis = w;
                actualCellCountX = Mathf.Clamp(w, 1, rectChildren.Count);
                actualCellCountY = Mathf.Clamp(h, 1,
                    Mathf.CeilToInt(m_totalElements / (float)cellsPerMainAxis));
            } else {
                cellsPerMainAxis = h;
                actualCellCountY = Mathf.Clamp(h, 1, rectChildren.Count);
                actualCellCountX = Mathf.Clamp(w, 1,
                    Mathf.CeilToInt(m_totalElements / (float)cellsPerMainAxis));
            }

            // Zero when there are no elements and the main axis is the computed one; returning
            // here avoids a modulo by zero below.
            if (cellsPerMainAxis == 0) {
                return;
            }

            Vector2 requiredSpace = new Vector2(
                actualCellCountX * cellSize.x + (actualCellCountX - 1) * spacing.x,
                actualCellCountY * cellSize.y + (actualCellCountY - 1) * spacing.y
            );

            Vector2 startOffset = new Vector2(
                GetStartOffset(0, requiredSpace.x),
                GetStartOffset(1, requiredSpace.y)
            );

            for (int i = 0; i < rectChildren.Count; i++) {
                int positionX;
                int positionY;

                if (startAxis == Axis.Horizontal) {
                    positionX = i % cellsPerMainAxis;
                    positionY = i / cellsPerMainAxis;
                } else {
                    positionX = i / cellsPerMainAxis;
                    positionY = i % cellsPerMainAxis;
                }

                if (cornerX == 1) {
                    positionX = actualCellCountX - 1 - positionX;
                }

                if (cornerY == 1) {
                    positionY = actualCellCountY - 1 - positionY;
                }

                SetChildAlongAxis(rectChildren[i], 0, startOffset.x + (cellSize[0] + spacing[0]) * positionX, cellSize[0]);
                SetChildAlongAxis(rectChildren[i], 1, startOffset.y + (cellSize[1] + spacing[1]) * positionY, cellSize[1]);
            }
        }
    }
}
