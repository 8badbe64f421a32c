namespace ApplicationProfiler
{
    /// <summary>
    /// 反解析結果
    /// </summary>
    public enum ResolveResult
    {
        /// <summary>
        /// 実行ファイル
        /// </summary>
        Executable,
        /// <summary>
        /// Linkファイル
        /// </summary>
        LinkFile,
        /// <summary>
        /// 不明
        /// </summary>
        Unknown
    }
}
