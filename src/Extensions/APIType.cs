namespace CaoProv.PELVITIA.SYNOTO.Extensions
{
    using C = Constants;

    /// <summary>
    /// Synoto REST API 種類
    /// </summary>
    public enum APIType
    {
        /// <summary>
        /// CSV through DataLake_RDB take 0 to 3 by position, so inserting a member would shift
        /// their values.
        /// </summary>
        CSV,
        JSON,
        DataLake_NoSQL,
        DataLake_RDB,
        /// <summary>
        /// JSON_EDGE is fixed at 100 and does not move when other members are added.
        /// </summary>
        JSON_EDGE = 100,
    }
}
