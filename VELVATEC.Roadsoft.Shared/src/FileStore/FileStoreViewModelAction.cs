/*
 * Names the actions a file store view model can perform.
 */
#pragma warning disable 1591

namespace VELVATEC.Roadsoft.Shared.FileStore
{
    public enum FileStoreViewModelAction
    {
        Add,
        Delete,
        Load,
        View
    }
}
