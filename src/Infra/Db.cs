namespace PropertyExpress.Site.Infra
{
    /// <summary>
    /// Hands out the contexts of the PropertyExpress database
    /// </summary>
    public sealed class Db
    {
        private static readonly Db _instance = new Db();

        public static Db Instance
        {
            get
            {
                return _instance;
            }
        }

        private Db()
        {
        }

        /// <summary>
        /// Gets a new context of the database; the caller disposes it
        /// </summary>
        /// <returns>context</returns>
        public PropertyExpressEntities GetContext()
        {
            return new PropertyExpressEntities();
        }
    }
}
