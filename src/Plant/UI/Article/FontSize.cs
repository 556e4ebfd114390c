namespace Plant.UI.Article
{
    /// <summary>
    /// размер шрифта статьи
    /// </summary>
    public enum FontSize
    {
        /// <summary>
        /// обычный
        /// </summary>
        Normal,

        /// <summary>
        /// большой
        /// </summary>
        Big,

        /// <summary>
        /// огромный
        /// </summary>
        Huge,
    }
}
