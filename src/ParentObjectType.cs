namespace CaoProv.PELVITIA.SYNOTO
{
    /// <summary>
    /// 親オブジェクト
    /// </summary>
    /// <remarks>
    /// どのオブジェクトが親であるかをマップする際のキーとして使います。
    /// </remarks>
    public enum ParentObjectType
    {
        /// <summary>
        /// These values are used as keys in the system-variable map to choose the parent that lists
        /// each variable.
        /// </summary>
        Controller,
        Task,
        Robot,
        Extension,
        File,
    }
}
