namespace UnityEngine.UI
{
    /// <summary>
    /// Custom text class which can crop the text with '...' instead of overflowing.
    /// </summary>
    [AddComponentMenu("UI/Custom Text", 10)]
    public class CustomText : Text
    {
        #region Public enums

        /// <summary>
        /// Defines the format of the text
        /// </summary>
        public enum ModifierType
        {
            Normal,
            UpperCase,
            LowerCase
        }
        #endregion

        #region Public variables

        /// <summary>
        /// Get clamping state
        /// </summary>
        public bool ClampWithEllipsis
        {
            get { return m_ClampWithEllipsis; }
            set { m_ClampWithEllipsis = value; }
        }

        /// <summary>
        /// Get or set the current text modifier type
        /// </summary>
        public ModifierType TextModifier
        {
            get { return m_TextModifier; }
            set { m_TextModifier = value; }
        }

        /// <summary>
        /// Overwrite the preferred width of the text to be the non cropped version of the rect transform width.
        /// Based on ContentSizeFitter requirements, meaning when clamping is on the rect transform forces size
        /// instead of cropped text size being the rect transform bounding size.
        /// </summary>
        public override float preferredWidth { get { return CalculatePreferredWidth(base.text + m_Suffix); } }

        /// <summary>
        /// Text that is being displayed
        /// </summary>
        public override string text
        {
            // Graphic reads this to build the mesh, so it shows the formatted, cropped string;
            // before the first rebuild, or when that is empty, the raw text shows.
            get { return !string.IsNullOrEmpty(formattedText) ? formattedText : base.text; }
            set
            {
                // New text drops any suffix, so AddSuffix must be called after assigning text.
                m_Suffix = string.Empty;
                base.text = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }
        #endregion

        #region Protected variables
        /// <summary>
        /// Text that is being displayed cropped with ellipsis
        /// </summary>
        string croppedText;

        /// <summary>
        /// Suffix that are added to the end of the string always fitting in the rect transform bounds
        /// </summary>
        [SerializeField] protected string m_Suffix;

        /// <summary>
        /// Crop the text with '...' if it doesn't fit the area.
        /// </summary>
        [SerializeField, Tooltip("Crop the text with '...' if it doesn't fit the area.")]
        bool m_ClampWithEllipsis;

        /// <summary>
        /// Transformes the input text into different formats
        /// </summary>
        [SerializeField]
        ModifierType m_TextModifier;

        /// <summary>
        /// Formatted and cropped text produced by the last rebuild
        /// </summary>
        string formattedText;
        #endregion

        #region Updating

        /// <summary>
        /// Rebuild text every refresh
        /// </summary>
        public override void Rebuild(CanvasUpdate update)
        {
            // Starts from base.text rather than text, otherwise each rebuild would crop the
            // already cropped string again.
            formattedText = base.text;
            if (m_TextModifier == ModifierType.UpperCase)
            {
                formattedText = formattedText.ToUpper();
            }
            else if (m_TextModifier == ModifierType.LowerCase)
            {
                formattedText = formattedText.ToLower();
            }

            // Case is applied before cropping so widths are measured on the characters actually
            // shown.
            formattedText = CropText(formattedText);

            base.Rebuild(update);
        }
        #endregion

        #region Public Members

        public void AddSuffix(string suffix)
        {
            m_Suffix = suffix;
            // A suffix changes both width and content, so layout and vertices are rebuilt.
            SetAllDirty();
        }
        #endregion

        #region Local Methods
        /// <summary>
        /// Crop the current text with '...' if the it's preferred width goes over the rect transforms bounds.
        /// </summary>
        string CropText(string original)
        {
            if (!string.IsNullOrEmpty(original) && m_ClampWithEllipsis)
            {
                float currentPreferredWith = CalculatePreferredWidth(original + m_Suffix);
                float maxWidth = rectTransform.rect.size.x;
                if (currentPreferredWith > maxWidth)
                {


                    /// TRIMMING
                    float totalCharacters = Mathf.Max(0, original.Length - 2); // characters of the original string considered for trimming
                    // Example: maxWidth 100, measured width 200, 22 characters: ratio 0.5,
                    // totalCharacters 20, trimmedCount floor(10) - 2 = 8.
                    float percentageOfPrefferedWidthUsed = maxWidth / currentPreferredWith; // 0-1 float value showing how much of the string can be displayed.
                    int trimmedCount = Mathf.Max(Mathf.FloorToInt((percentageOfPrefferedWidthUsed * totalCharacters)) - 2, 0); // total trimmed characters.
                    // Trim drops trailing spaces so the ellipsis follows a visible character.
                    croppedText = original.Substring(0, trimmedCount).Trim(); // trim the original string
                    /// TRIMMING DONE

                    if (!string.IsNullOrEmpty(m_Suffix))
                    {
                        /// LOOP TO MAKE SURE SUFFIX AND ELLIPSIS FIT IN PROPERLY
                        /// (NOTE: this is needed since not all trimmed characters are equal width and
                        ///  depending on the font and case there could be a character that is much larger
                        ///  then the trimmed amount, especially for uppercase characters.)
                        while (CalculatePreferredWidth(croppedText + m_Suffix) > maxWidth)
                        {
                            croppedText = croppedText.Substring(0, Mathf.Max(0, croppedText.Length - 1)).Trim();
                            // Stops once nothing is left, so a suffix wider than the rect still
                            // ends the loop.
                            if (croppedText.Length == 0) break;
                        }
                        return (croppedText + "..." + m_Suffix); // return cropped string plus suffix
                    }
                    else
                    {
                        // Without a suffix the proportional estimate alone sets the length.
                        return (croppedText + "..."); // return cropped string
                    }
                }
                return (original + m_Suffix); // return original string plus suffix
            }
            // The suffix is appended even when clamping is off or the text is empty.
            return (original + m_Suffix); // return original string plus suffix
        }

        /// <summary>
        /// Calculates the preferred width of the @text.
        /// Does not include extra spacing around the @text.
        /// </summary>
        /// <param name="text">The string the calculation is done on.</param>
        /// <returns>The preferred width</returns>
        float CalculatePreferredWidth(string text)
        {
            TextGenerationSettings settings = GetGenerationSettings(Vector2.zero);
            // Zero extents measure one unconstrained line. For upper case, two extra 'M' widths
            // are added, so clamping starts earlier. Dividing by pixelsPerUnit converts to rect
            // units.
            return (cachedTextGeneratorForLayout.GetPreferredWidth(
                text + (m_TextModifier == ModifierType.UpperCase ? "MM" : string.Empty),
                settings) / pixelsPerUnit);
        }
        #endregion
    }
}
