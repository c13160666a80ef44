namespace VELVATEC.Roadsoft.Shared.PCL
{
    /// <summary>
    /// The member a layer shows by default; stored in the DefaultViewMember column of
    /// [dbo.zlkMAP_LayerDefaults].
    /// </summary>
    public enum DefaultViewMember : short
    {
        Canadian9Digit = 1,
        Pipe = 2
    }
}
