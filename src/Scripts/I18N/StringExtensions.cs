namespace Scripts.I18N
{
    /// <summary>
    /// Translation keys read as "key".Get(); both forms go to the app's I18N.
    /// </summary>
    public static class StringExtensions
    {
        public static string Get(this string key)
        {
            return global::I18N.Get(key);
        }

        /// <summary>
        /// quantity picks the plural form.
        /// </summary>
        public static string Get(this string key, int quantity)
        {
            return global::I18N.Get(key, quantity);
        }
    }
}
