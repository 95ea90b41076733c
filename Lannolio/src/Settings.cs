namespace Lannolio
{
    public static class Settings
    {
        public static string Title;
        public static string ImagesUrl;
        /// <summary>
        /// A format string: the relative URL is substituted for {0}.
        /// </summary>
        public static string RestUrl;
        public static string RestUrlBase;
    }
}
