namespace Plant.UI.Article
{
    /// <summary>
    /// контент статьи
    /// </summary>
    public enum ArticleType
    {
        /// <summary>
        /// О нас
        /// </summary>
        AboutUs,

        /// <summary>
        /// О проекте
        /// </summary>
        AboutProject
    }
}
