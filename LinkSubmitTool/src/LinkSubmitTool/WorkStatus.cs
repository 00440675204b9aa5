namespace LinkSubmitTool {
    /// <summary>
    /// 表示工作状态
    /// </summary>
    public enum WorkStatus {
        // 0, the default, is a link not yet submitted: it shows blank and is sent by the next run.
        Successful = 1,
        Failed = 2,
    }
}
